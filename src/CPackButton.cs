/*
 * Holds one declare button: a play flag, a top-left draw position, a size, a pressed-state texture
 * and an effect object whose looping animation shows the button. startAni and stopAni set and
 * clear the play flag that gates getRect and Draw. stopAni also zeroes the position, so a stopped
 * button reports an empty rect. setSize should come before setPos because the effect placement
 * uses the width and height.
 */
using UnityEngine;

// 유니티 Style Option.
#pragma warning disable 168, 219, 162

public class CPackButton
{
	public Texture2D mTexture;

	// 재생 유무
	bool bPlay;

	// 그릴 좌표
	int iX;
	int iY;

	// 이펙트용 오브젝트
	GameObject goEffect;

	// 버튼 가로 세로 길이
	float fWidth;
	float fHeight;

	public CPackButton()
	{
	}

	#region 그리기용 func
	public void setEffect(GameObject obj)
	{
		goEffect = obj;
		// Rotates the effect 90 degrees about the x axis and makes its animation loop. The effect
		// stays inactive until startAni.
		goEffect.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
		goEffect.animation.wrapMode = WrapMode.Loop;

		Transform[] transforms = obj.GetComponentsInChildren<Transform>();
		foreach (Transform transform1 in transforms)
		{
			// GetComponentsInChildren includes obj itself, so the root and every child move to
			// UITextLayer.
			transform1.gameObject.layer = LayerMask.NameToLayer("UITextLayer");
		}

		goEffect.SetActiveRecursively(false);
	}

	public void startAni()
	{
		bPlay = true;
		if (goEffect == null)
			return;

		if (goEffect.animation != null)
		{
			goEffect.SetActiveRecursively(true);
			goEffect.animation.Play();
		}
	}
	public void stopAni()
	{
		bPlay = false;
		iX = 0;
		iY = 0;

		if (goEffect == null)
			return;

		if (goEffect.animation == null)
			return;

		goEffect.animation.Stop();
		goEffect.SetActiveRecursively(false);
	}
	public void pauseAni()
	{
		bPlay = false;
		iX = 0;
		iY = 0;

		if (goEffect == null)
			return;

		if (goEffect.animation == null)
			return;

		// Unlike stopAni, this leaves the effect object active.
		goEffect.animation.Stop();
	}
	public void setSize(float _x, float _y)
	{
		fWidth = _x;
		fHeight = _y;
	}
	public void setPos(int _x, int _y)
	{
		// The hit rect is shifted right by half of CUtil.UiWideGab(). The effect is placed from
		// the unshifted _x, with negated coordinates at z -30.
		iX = _x + (int)(CUtil.UiWideGab() / 2);
		iY = _y;

		if (goEffect == null)
			return;

		goEffect.transform.position = new Vector3(-(_x + (fWidth / 2.0f)),
						-(_y - (fHeight / 2.0f)),
						-30);
	}



	// get
	public bool isPlay()
	{
		return bPlay;
	}
	public int getWidth()
	{
		return (int)fWidth;
	}
	public Rect getRect()
	{
		if (bPlay == false)
			return new Rect(0, 0, 0, 0);

		// iY is the bottom edge: at y 528 with height 86, the rect spans y 442 to 528.
		return new Rect(iX, (iY - fHeight), fWidth, fHeight);
	}

	public void Draw()
	{
		if (!bPlay)
			return;

		// 백그라운드 이미지를 그린다
		if (mTexture != null)
		{
			// 이미지를 버튼 영역의 중앙에 오도록 그린다.
			int imageX = (int)(fWidth - mTexture.width) / 2;
			// The int cast comes before the halving, so a 115-wide button and a 100-wide texture
			// give 15/2 = 7. A texture larger than the button gives a negative offset.
			int imageY = (int)(fHeight - mTexture.height) / 2;

			GUI.DrawTexture(new Rect(
				iX + imageX
				, (iY - mTexture.height) - imageY
				, mTexture.width
                , mTexture.height)
				, mTexture); // 이미지가 버튼 크기보다 커도 크기 그대로 그리고.
		}
	}

	public void Unload()
	{
		goEffect = null;
	}
	#endregion
}
