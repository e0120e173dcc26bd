/*
 * Builds sprite UI from one texture atlas. setPackImage reads node rectangles from an XML asset
 * and puts the atlas image on the quad manager's material. The add methods then create child
 * GameObjects with GUIQuadObj components whose size and UV come from those nodes. Every quad is
 * filed in a CQuadGroup so groups can be shown, hidden, searched or cleared together. Public group
 * numbers are offset by one: -1 is the default group at list index 0 that init creates, and
 * reserveGroup appends groups 0 to count-1. init must run before setPackImage and the add methods;
 * the setters take null to mean the most recently added quad.
 */
using UnityEngine;
using System.Collections.Generic;
public class CUiBase : MonoBehaviour
{
	/// <summary>
	/// Atlas node table filled by setPackImage; addUi, the skin builders and getWidth/getHeight
	/// look up a node's size (sx, sy) and atlas position (u, v) by its index.
	/// </summary>
	private CBaseNode mNodes = null;
	private GUIQuadMgr mGuiQuadMgr;


	/// <summary>
	/// Index 0 is the default group and reserved groups follow it, so public group g lives at index
	/// g+1.
	/// </summary>
	List<CQuadGroup> mGroups = new List<CQuadGroup>();


	/// <summary>
	/// Last quad created by addUi, addUiBorder or a skin root; the setters fall back to it when
	/// passed null. addDummy does not update it.
	/// </summary>
	GUIQuadObj mLastAdded = null;
	public GUIQuadMgr quadMgr { get { return mGuiQuadMgr; } }
	#region Function

	/// <summary>
	/// Resets the list to just the default group, dropping reserved groups without calling their
	/// clear. The node table is created only once, so a repeated init keeps nodes already read.
	/// </summary>
	public void init(GUIManager guiMgr, GUIQuadMgr guiQuadMgr)
	{
		this.mGuiQuadMgr = guiQuadMgr;

		this.mGroups.Clear();
		this.mGroups.Add( new CQuadGroup(this, 0) );
		if (this.mNodes == null)
			this.mNodes = new CBaseNode();
	}

	// Broadcast by GUIManager.Awake and by CUiResult/CUiFinalResult to the UI they instantiate.
	void InitQuadMgr(GUIManager guiMgr)
	{
		init(guiMgr, (GUIQuadMgr)GetComponent(typeof(GUIQuadMgr)));
	}

	public void SetLayer(GUIManager.Layers layer)
	{
		if (mGuiQuadMgr != null)
			mGuiQuadMgr.LayerNumber = layer;
		// The layer number becomes the local z, so objects on different layers sit at different
		// depths; the small negative x/y offset is the same for every layer.
		gameObject.transform.localPosition = new Vector3(-0.001f, -0.001f, (int)layer);
		CUtil.Log("CUiBase::setLayer => Object : " + gameObject.name + ", Position : " + gameObject.transform.localPosition);
	}

	public void setPackImage(string localPath, string strImage, string strXml)
	{
		// The XML is read first so node indices are ready; both assets are looked up under the
		// same folder prefix.
		TextAsset t1 = CResourceManager.Instance.Load(localPath + strXml, "xml") as TextAsset;
		this.mNodes.readXml( t1.text );
		this.mGuiQuadMgr.material.mainTexture = CResourceManager.Instance.Load(localPath + strImage, "png") as Texture;
	}
	#endregion



	#region Group Function
	public void reserveGroup(int count)
	{
		// If reserved groups exist they are cleared and rebuilt from scratch; with only the
		// default group present the new ones are appended. Example: reserveGroup(3) leaves four
		// groups, public numbers -1, 0, 1 and 2.
		if (this.mGroups.Count != 1)
		{
			foreach (CQuadGroup group in mGroups)
				group.clear();
			mGroups.Clear();
			this.mGroups.Add( new CQuadGroup(this, 0) );
		}
		for (int i = 0; i < count; i++)
			this.mGroups.Add( new CQuadGroup(this, i+1) );
	}
	public void ReleaseUiBase()
	{
		// Afterwards the group count is zero, so every add method returns null until init runs
		// again.
		this.clearGroups();
		this.mGroups.Clear();
		this.mGuiQuadMgr.ReleaseQuadMgr();
	}
	public void clearGroups()
	{
		foreach (CQuadGroup group in mGroups)
			group.clear();
	}

	public void setView(bool _view)
	{
		foreach (CQuadGroup group in mGroups)
			group.setView(_view);
	}
	public void setView(int _group, bool _view)
	{
		int group = _group+1;
		// A group number past the last reserved group is ignored.
		if (group >= this.mGroups.Count) return;
		mGroups[group].setView(_view);
	}
	#endregion

	#region Ui Funtion

	public GUIQuadObj addUi(int _index, int _group, float _x, float _y)
	{
		GUIQuadObj obj = this.addUi(_index, _group);
		setPos(obj, _x, _y);
		return obj;
	}

	public GUIQuadObj addUi(int _index, float _x, float _y)
	{
		// Group -1 is the default group.
		return this.addUi(_index, -1, _x, _y);
	}

	public GUIQuadObj addUi(int _index, int _group)
	{
		int group = _group+1;
		// The range check runs before any GameObject is created, so a bad group leaves the scene
		// unchanged. Example with two reserved groups (Count 3): _group -1, 0 and 1 pass; 2 maps
		// to index 3 and returns null.
		if (group >= this.mGroups.Count || group < 0) return null;
		GameObject localUi = new GameObject();
		localUi.name = _index.ToString();
		localUi.transform.parent = gameObject.transform;

		GUIQuadObj quadUi = (GUIQuadObj)localUi.AddComponent(typeof(GUIQuadObj));

		CBaseNode.node_s node = mNodes.GetNode(_index);


		quadUi.mUiEnum = _index;
		quadUi.mDepth = 0.0f;
		// Native size and atlas position come straight from the node; setSize later scales
		// relative to this width and height.
		quadUi.mWidth = node.sx;
		quadUi.mHeight = node.sy;
		quadUi.mUV.x = node.u;
		quadUi.mUV.y = node.v;
		quadUi.InitQuad(this.mGuiQuadMgr);
		this.mGroups[group].addObj(quadUi);
		mLastAdded = quadUi;
		return quadUi;
	}
	
	/// <summary>
	/// The border is cut off the node, so the quad shows only the inner part; v moves by minus
	/// bottom because the V axis runs opposite to screen y.
	/// </summary>
	public GUIQuadObj addUiBorder(int _index, int _group, RectOffset _border)
	{
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return null;
		GameObject localUi = new GameObject();
		localUi.name = _index.ToString();
		localUi.transform.parent = gameObject.transform;
		
		GUIQuadObj quadUi = (GUIQuadObj)localUi.AddComponent(typeof(GUIQuadObj));
		
		CBaseNode.node_s node = mNodes.GetNode(_index);

		quadUi.mUiEnum = _index;
		quadUi.mDepth = 0.0f;
		// Example: node sx=40, sy=30, u=10, v=100 with border left 4, right 4, top 3, bottom 5
		// gives a 32×22 quad at UV (14, 95).
		quadUi.mWidth = node.sx - _border.left - _border.right;
		quadUi.mHeight = node.sy - _border.top - _border.bottom;
		quadUi.mUV.x = node.u + _border.left;
		quadUi.mUV.y = node.v - _border.bottom;
		quadUi.InitQuad(this.mGuiQuadMgr);
		this.mGroups[group].addObj(quadUi);
		mLastAdded = quadUi;
		return quadUi;
	}

	public GUIQuadObj addDummy(int _group, Vector2 _size)
	{
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return null;
		GameObject localUi = new GameObject();
		localUi.name = "DUMMY";
		localUi.transform.parent = gameObject.transform;

		GUIQuadObj quadUi = (GUIQuadObj)localUi.AddComponent(typeof(GUIQuadObj));

		// A dummy has mUiEnum -1, no atlas UV and no InitQuad call; its size is truncated to whole
		// units and mLastAdded is left unchanged.
		quadUi.mUiEnum = -1;
		quadUi.mWidth = (int)_size.x;
		quadUi.mHeight = (int)_size.y;
		this.mGroups[group].addObj(quadUi);
		return quadUi;
	}
	public void setPos(GUIQuadObj obj, float _x, float _y)
	{
		// A null obj falls back to the last added quad; if there is none the call does nothing.
		if (obj == null && mLastAdded != null)
			obj = mLastAdded;
		if (obj == null) return;

		obj.Location = new Vector2(_x, _y);
	}

	public void setRotate(GUIQuadObj obj, Vector3 rotate)
	{
		if (obj == null && mLastAdded != null)
			obj = mLastAdded;
		if (obj == null) return;

		// The z angle is negated before being stored.
		rotate.z *= -1;
		obj.Rotation = rotate;

		// Location is reassigned its current value so its setter runs again after the rotation
		// change.
		obj.Location = new Vector2(obj.Location.x, obj.Location.y);
	}

	public void setSize(GUIQuadObj obj, Vector2 size, Vector2 position)
	{
		if (obj == null && mLastAdded != null)
			obj = mLastAdded;
		if (obj == null) return;

		// A zero component keeps the native size on that axis. Example: native 32×20 with size
		// (64, 0) gives Scale (2, 1).
		if (size.x == 0)
			size.x = obj.mWidth;
		if (size.y == 0)
			size.y = obj.mHeight;

		Vector2 revision = new Vector2(size.x / obj.mWidth, size.y / obj.mHeight);
		
		obj.Scale = revision;
		obj.Location = new Vector2(position.x, position.y);
	}

	public void setSize(GUIQuadObj obj, Vector2 size)
	{
		if (obj == null && mLastAdded != null)
			obj = mLastAdded;
		if (obj == null) return;

		if (size.x == 0)
			size.x = obj.mWidth;
		if (size.y == 0)
			size.y = obj.mHeight;
		
		Vector2 revision = new Vector2(size.x / obj.mWidth, size.y / obj.mHeight);

		obj.Scale = revision;
	}

	public void setParent(GUIQuadObj obj, GUIQuadObj parent, float _x, float _y)
	{
		if (obj == null && mLastAdded != null)
			obj = mLastAdded;
		if (obj == null) return;

		// Without a parent the quad is left where it is and not reparented.
		if (parent == null) return;

		obj.transform.parent = parent.gameObject.transform;
		// Local rotation is reset so the child takes its parent's orientation; the position is
		// then reapplied through setPos with the given coordinates.
		obj.transform.localRotation = Quaternion.identity;

		obj.mParent = parent;
		this.setPos(obj, _x, _y);
	}

	public void setParent(GUIQuadObj obj, GUIQuadObj parent)
	{
		if (obj == null && mLastAdded != null)
			obj = mLastAdded;
		if (obj == null) return;
		// The quad's current Location is reused as its coordinates under the new parent.
		this.setParent(obj, parent, obj.Location.x, obj.Location.y);
	}
	#endregion

	#region	GroupUi Functions
	public bool removeUi(int _enum)
	{
		bool ret = false;
		// Every group is tried, so matching quads in several groups are all removed; the result is
		// true if any group removed one.
		foreach (CQuadGroup group in this.mGroups)
		{
			if (group.removeUi(_enum))
				ret = true;
		}
		return ret;
	}
	public bool removeUi(int _enum, int _group)
	{
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return false;
		bool ret = false;
		ret = this.mGroups[group].removeUi(_enum);
		return ret;
	}
	public bool removeUi(GUIQuadObj _obj)
	{
		bool ret = false;
		foreach (CQuadGroup group in this.mGroups)
		{
			if (group.removeUi(_obj))
				ret = true;
		}
		return ret;
	}
	public bool clearGroup(int _group)
	{
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return false;
		bool ret = false;
		// Returns whatever the group's clear reports.
		ret = this.mGroups[group].clear();
		return ret;
	}
	public CQuadGroup getGroup(int _group)
	{
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0)
		{
			// Only this lookup logs a miss; the other group accessors fail silently.
			CUtil.Log("CUiBase:: getGroup() => Can't Find group " + _group);
			return null;
		}
		return this.mGroups[_group+1];
	}
	public GUIQuadObj getUi(int _enum, int _group)
	{
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return null;
		return this.mGroups[group].getUi(_enum);
	}
	public int getWidth(int _index)
	{
		// Native atlas size of a node, the same values addUi gives a new quad.
		return mNodes.GetNode(_index).sx ;
	}
	public int getHeight(int _index)
	{
		return mNodes.GetNode(_index).sy;
	}
	#endregion


	#region	GroupUi... for skin.
	public GUIQuadObj addUiSkin(int[] _indexs, int _group, Rect _rcView)
	{
		// Builds a nine-slice frame from four nodes; fewer than four indices returns null. The
		// first two give the top row's left and right pieces and the last two the bottom row's.
		// The middle row samples the one-pixel line at the bottom of each top piece. The middle
		// column samples the last pixel column of each left piece, stretched to fill _rcView.
		if (_indexs.Length < 4) return null;
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return null;

		CBaseNode.node_s rcLeftLt = mNodes.GetNode(_indexs[0]);
		CBaseNode.node_s rcLeftRb = mNodes.GetNode(_indexs[1]);
		CBaseNode.node_s rcRightLT = mNodes.GetNode(_indexs[2]);
		CBaseNode.node_s rcRightRb = mNodes.GetNode(_indexs[3]);
		Rect[] rcSrc = new Rect[3*3];
		Rect[] rcDest = new Rect[3*3];

		CBaseNode.node_s rcLt = rcLeftLt;
		CBaseNode.node_s rcRb = rcLeftRb;
		for (int iV = 0 ; iV < 3 ; ++iV)
		{
			int iY = iV * 3;
			switch (iV)
			{
			case 0:
				rcSrc[iY].y = rcLt.v;
				rcSrc[iY].height = rcLt.sy;

				rcSrc[iY+2].y = rcRb.v;
				rcSrc[iY+2].height = rcRb.sy;
				break;
			case 1:
				rcSrc[iY].y = rcLt.v + rcLt.sy - 1;
				rcSrc[iY].height = 1;

				rcSrc[iY+2].y = rcRb.v + rcRb.sy - 1;
				rcSrc[iY+2].height = 1;
				break;
			case 2:
				rcLt = rcRightLT;
				rcRb = rcRightRb;

				rcSrc[iY].y = rcLt.v;
				rcSrc[iY].height = rcLt.sy;

				rcSrc[iY+2].y = rcRb.v;
				rcSrc[iY+2].height = rcRb.sy;
				break;
			}
			// Shifts y by the slice height minus the node height, the convention addUiBorder uses.
			// Row 1 example: v=100, sy=20 gives y=119, height 1, then 119+1-20 = 100.
			rcSrc[iY].y = rcSrc[iY].y + rcSrc[iY].height - rcLt.sy;
			rcSrc[iY+2].y = rcSrc[iY+2].y + rcSrc[iY+2].height - rcRb.sy;

			rcSrc[iY+1].y = rcSrc[iY].y;
			rcSrc[iY+1].height = rcSrc[iY].height;



			rcSrc[iY].x = rcLt.u;
			rcSrc[iY].width = rcLt.sx;

			rcSrc[iY+1].x = rcSrc[iY].x + rcSrc[iY].width - 1;
			rcSrc[iY+1].width = 1;

			rcSrc[iY+2].x = rcRb.u;
			rcSrc[iY+2].width = rcRb.sx;


			iY = iV * 3;
			switch (iV)
			{
			case 0:
				rcDest[iY].y = _rcView.y;
				rcDest[iY].height = rcLt.sy;
				break;
			case 1:
				rcDest[iY].y = _rcView.y + rcLt.sy;
				// The middle row fills what the first and third pieces' heights leave. With view
				// height 100 and those heights 16 and 12, it is 72 tall and starts 16 below the
				// view's top.
				rcDest[iY].height = _rcView.height - rcLeftLt.sy - rcRightLT.sy;
				break;
			case 2:
				rcDest[iY].y = _rcView.y + _rcView.height - rcRightLT.sy;
				rcDest[iY].height = rcRightLT.sy;
				break;
			}
			rcDest[iY+1].y = rcDest[iY+2].y = rcDest[iY].y;
			rcDest[iY+1].height = rcDest[iY+2].height = rcDest[iY].height;

			rcDest[iY].x = _rcView.x;
			rcDest[iY].width = rcLt.sx;

			iY++;
			rcDest[iY].x = rcDest[iY-1].x + rcDest[iY-1].width;
			// The middle column width uses this row's own left and right pieces, so rows with
			// different corner widths can differ.
			rcDest[iY].width = _rcView.width - rcLt.sx - rcRb.sx;

			iY++;
			rcDest[iY].x = rcDest[iY-1].x + rcDest[iY-1].width;
			rcDest[iY].width = rcRb.sx;
		}
		return makeSkin(group, rcSrc, rcDest);
	}
	
	public GUIQuadObj addUiSkin(int _index, int _group, Rect _rcView, RectOffset _rcBorder)
	{
		// Nine-slice from a single node cut by _rcBorder: corners keep their size, edges stretch
		// along one axis and the centre along both.
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return null;

		CBaseNode.node_s rc = mNodes.GetNode(_index);
		Rect[] rcSrc = new Rect[3*3];
		Rect[] rcDest = new Rect[3*3];
		for (int iV = 0 ; iV < 3 ; ++iV)
		{
			int iY = iV * 3;
			switch (iV)
			{
			case 0:
				rcSrc[iY].y = rc.v;
				rcSrc[iY].height = _rcBorder.top;
				break;
			case 1:
				rcSrc[iY].y = rc.v + _rcBorder.top;
				rcSrc[iY].height = rc.sy - _rcBorder.top - _rcBorder.bottom;
				break;
			case 2:
				rcSrc[iY].y = rc.v + rc.sy - _rcBorder.bottom;
				rcSrc[iY].height = _rcBorder.bottom;
				break;
			}
			// Same y shift as addUiBorder. Example: v=100, sy=30, top 3, bottom 5 gives rows at
			// y=73 (height 3), 95 (height 22) and 100 (height 5).
			rcSrc[iY].y = rcSrc[iY].y + rcSrc[iY].height - rc.sy;
			rcSrc[iY+1].y = rcSrc[iY+2].y = rcSrc[iY].y;
			rcSrc[iY+1].height = rcSrc[iY+2].height = rcSrc[iY].height;

			rcSrc[iY].x = rc.u;
			rcSrc[iY].width = _rcBorder.left;

			iY++;
			rcSrc[iY].x = rcSrc[iY-1].x + rcSrc[iY-1].width;
			rcSrc[iY].width = rc.sx - _rcBorder.left - _rcBorder.right;

			iY++;
			rcSrc[iY].x = rcSrc[iY-1].x + rcSrc[iY-1].width;
			rcSrc[iY].width = _rcBorder.right;
		
			iY = iV * 3;
			switch (iV)
			{
			case 0:
				rcDest[iY].y = _rcView.y;
				rcDest[iY].height = _rcBorder.top;
				break;
			case 1:
				rcDest[iY].y = _rcView.y + _rcBorder.top;
				rcDest[iY].height = _rcView.height - _rcBorder.top - _rcBorder.bottom;
				break;
			case 2:
				rcDest[iY].y = _rcView.y + _rcView.height - _rcBorder.bottom;
				rcDest[iY].height = _rcBorder.bottom;
				break;
			}
			rcDest[iY+1].y = rcDest[iY+2].y = rcDest[iY].y;
			rcDest[iY+1].height = rcDest[iY+2].height = rcDest[iY].height;
			
			rcDest[iY].x = _rcView.x;
			rcDest[iY].width = _rcBorder.left;
			
			iY++;
			rcDest[iY].x = rcDest[iY-1].x + rcDest[iY-1].width;
			// Example: view width 200 with left and right 8 gives column widths 8, 184 and 8,
			// starting at offsets 0, 8 and 192 from _rcView.x.
			rcDest[iY].width = _rcView.width - _rcBorder.left - _rcBorder.right;
			
			iY++;
			rcDest[iY].x = rcDest[iY-1].x + rcDest[iY-1].width;
			rcDest[iY].width = _rcBorder.right;
		}
		

		return makeSkin(group, rcSrc, rcDest);
	}


	/// <summary>
	/// Slices with zero destination width or height are skipped. The first drawn slice becomes the
	/// root and its object is returned; the rest are children placed relative to the root.
	/// </summary>
	GUIQuadObj makeSkin(int Group, Rect[] rcSrc, Rect[] rcDest)
	{
		GameObject quadSkin = null;
		GUIQuadObj quadSub = null;
		int iRoot = 0;
		for (int iIndex = 0 ; iIndex < rcSrc.Length ; ++iIndex)
		{
			// A zero border side gives an empty slice. For example, top 0 drops the whole first
			// row and the root becomes the first middle-row slice.
			if (rcDest[iIndex].width == 0 || rcDest[iIndex].height == 0)
			{
				continue;
			}
			GameObject localGo;
			if (quadSkin == null)
			{
				quadSkin = new GameObject();
				quadSkin.name = "_SKIN";
				quadSkin.transform.parent = this.gameObject.transform;
				localGo = quadSkin;
			}
			else
			{
				localGo = new GameObject();
				localGo.name = "sub" + iIndex;
				localGo.transform.parent = quadSkin.gameObject.transform;
			}
			
			quadSub = (GUIQuadObj)localGo.AddComponent(typeof(GUIQuadObj));
			
			// All slices share mUiEnum 0 and have no collider.
			quadSub.mUiEnum = 0;
			quadSub.mDepth = 0.0f;
			quadSub.mWidth = (int)rcSrc[iIndex].width;
			quadSub.mHeight = (int)rcSrc[iIndex].height;
			quadSub.mUV.x = rcSrc[iIndex].x;
			quadSub.mUV.y = rcSrc[iIndex].y;

			quadSub.mCollider = GUIQuadObj.ColliderType.None;
			quadSub.InitQuad(this.mGuiQuadMgr);

			this.mGroups[Group].addObj(quadSub);
			// Only the root slice is positioned absolutely; the children are offset from its rcDest.
			if (localGo == quadSkin)
			{
				iRoot = iIndex;
				mLastAdded = quadSub;
				setSize(quadSub, new Vector2(rcDest[iIndex].width, rcDest[iIndex].height), new Vector2(rcDest[iIndex].x, rcDest[iIndex].y));
			}
			else
			{
				// mLastAdded still holds the root here, because only the root branch assigns it
				// and neither setSize nor setParent changes it.
				setParent(quadSub, mLastAdded);
				setSize(quadSub, new Vector2(rcDest[iIndex].width, rcDest[iIndex].height), 
					new Vector2(rcDest[iIndex].x - rcDest[iRoot].x, rcDest[iIndex].y - rcDest[iRoot].y));
			}
		}
		if (quadSkin == null)
			return null;
		// Returns the root's own GUIQuadObj, or null when every slice was empty.
		return quadSkin.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
	}

	#endregion


	#region Group Image

	public CQuadGroup readyNumber(int _base, int _group)
	{
		// The minus index defaults to the node just before _base.
		return readyNumber(_base, _base-1, _group);
	}
	public CQuadGroup readyNumber(int _base, int _minus, int _group)
	{
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return null;
		// _base must be a valid node index; the minus index is not checked.
		if (mNodes.GetNodeCount() <= _base) return null;
		mGroups[group].readyNumberIdx(_base, _minus);
		return mGroups[group];
	}
	public int setNumber(int _group, int _number, Vector2 _pos, int _gab, CQuadGroup.ALIGN _align)
	{
		int group = _group+1;
		if (group >= this.mGroups.Count || group < 0) return 0;
		// Returns 0 for an unknown group, otherwise the group's own result.
		return mGroups[group].setNumber(_number, _pos, _gab, _align);
	}

	#endregion
}
