using UnityEngine;

// 유니티 Style Option.
#pragma warning disable 168, 219, 162

public class CUiCheat : MonoBehaviour
{
	/// <summary>
	/// Empty component kept only as a MonoBehaviour type.
	/// </summary>
	public CUiCheat()
	{
	}
}
