/*
 * Lobby selection highlight built from three instantiated prefab objects: one background and two
 * copies of a button effect. These live outside any MonoBehaviour and are created as soon as the
 * class is constructed. Their renderers are cached and set fully transparent at load. Show and
 * ShowForMatch first hide everything, then place and replay the pieces.
 */
using UnityEngine;
using System.Collections.Generic;

public class CLobbyButtonSelectEffect
{
	private enum Effect
	{
		Back = 0,
		Left,
		Right,
		COUNT
	}

	private GameObject[] Effects = new GameObject[(int)Effect.COUNT];
	
	List<Renderer[]> allRenderer = new List<Renderer[]>();
	
	public CLobbyButtonSelectEffect()
	{
		LoadResource();
	}
	
	private void LoadResource()
	{
		var prefab = CResourceManager.Instance.Load("Object/prefabs/select_BG_A", "prefab") as GameObject;
		Effects[(int)Effect.Back] = Object.Instantiate(prefab) as GameObject;
		
		prefab = CResourceManager.Instance.Load("Object/prefabs/select_button", "prefab") as GameObject;
		Effects[(int)Effect.Left] = Object.Instantiate(prefab) as GameObject;
		Effects[(int)Effect.Right] = Object.Instantiate(prefab) as GameObject;
		
		foreach (var obj in Effects)
		{
			allRenderer.Add(obj.GetComponentsInChildren<Renderer>());
		}
		
		// Alpha 0 so the objects start invisible until SetColor raises it.
		SetColor(new Color(1f, 1f, 1f, 0f));
	}
	
	public void SetColor(Color color)
	{
		foreach (var rs in allRenderer)
		{
			foreach (var r in rs)
			{
				r.material.color = color;
			}
		}
	}
	
	public void Visible(bool visible)
	{
		foreach (var obj in Effects)
		{
			CUtil.SetVisibleAll(obj, visible);
			if (visible == false)
			{
				obj.animation.Stop();
			}
		}
	}
	
	private void effectPlay(GameObject obj, Vector3 pos)
	{
		obj.transform.position = pos;
		CUtil.SetVisibleAll(obj, true);
		obj.animation.Rewind();
		obj.animation.Play();
	}
	
	public void Show(float yPos)
	{
		Show(yPos, 255f);
	}
	
	public void Show(float yPos, float width)
	{
		// Hides and stops every piece first so a second Show restarts the animations from the
		// beginning.
		Visible(false);
		
		float uiHeigth = CUtil.UiHeigth();
		
		// Converts a top-down GUI y into a centred world y, e.g. UI height 640 and yPos 100 give
		// 320 - 100 = 220. z 2 keeps the background behind the side pieces at z 3.
		effectPlay(Effects[(int)Effect.Back], new Vector3(0f, uiHeigth / 2f - yPos, 2f));
		effectPlay(Effects[(int)Effect.Left], new Vector3(width, uiHeigth / 2f - yPos, 3f));
		effectPlay(Effects[(int)Effect.Right], new Vector3(-width, uiHeigth / 2f - yPos, 3f));
	}
	
	public void ShowForMatch(float xPos, float yPos, float width)
	{
		Visible(false);
		
		float uiWidth = CUtil.UiWidth();
		float uiHeigth = CUtil.UiHeigth();
		
		// Only the side pieces are placed here; the background stays hidden from the earlier
		// Visible(false).
		effectPlay(Effects[(int)Effect.Left], new Vector3(uiWidth / 2f - xPos + width, uiHeigth / 2f - yPos, 3f));
		effectPlay(Effects[(int)Effect.Right], new Vector3(uiWidth / 2f - xPos - width, uiHeigth / 2f - yPos, 3f));
	}
}
