/*
 * Draws a two-digit number by pointing the UV coordinates of two child quads, "ten" and "one", at
 * cells of a texture atlas, and can blink both digits by fading their material alpha. Awake finds
 * the children and hides them. Start fills the two lookup tables and applies the count again,
 * because Awake's call ran while the tables were still all zero. Update drives the fade while
 * Blink is set.
 */
using UnityEngine;

public class CTileCounter : MonoBehaviour{

	const float m_fUVGap = 0.125f;
	
	/// <summary>
	/// The first half of each cycle fades out and back in; the second half stays opaque.
	/// </summary>
	const float BLINK_TIME = 0.6f;//sec
	
	GameObject m_goOne;
	GameObject m_goTen;
	float blinkTimeElapse = 0.0f;
	bool m_blink = false;
	public bool Blink {
		get{
			return m_blink;
		}
		// Setting Blink either way restarts the cycle at full opacity, so turning it off leaves
		// both digits opaque.
		set{
			m_blink = value;
			this.setAlpha(1.0f);
			blinkTimeElapse = 0.0f;
		}
	}

	int m_nCounter = 98;
	
	/// <summary>
	/// Entries 0 to 9 are read for the tens digit and entries 10 to 19 for the ones digit; red is
	/// used at 20 or below, blue above.
	/// </summary>
	Vector2[] m_blueNumberUVs = new Vector2[20];
	Vector2[] m_redNumberUVs = new Vector2[20];

	// Use this for initialization
	void Start () {
		//Blue
		m_blueNumberUVs[0] = new Vector2(0.0f, 0.0f);
		m_blueNumberUVs[1] = new Vector2(m_fUVGap, 0.75f);
		m_blueNumberUVs[2] = new Vector2(0.0f, 0.75f);
		m_blueNumberUVs[3] = new Vector2(0.875f, 0.875f);
		m_blueNumberUVs[4] = new Vector2(0.75f, 0.875f);
		m_blueNumberUVs[5] = new Vector2(0.625f, 0.875f);
		m_blueNumberUVs[6] = new Vector2(0.5f, 0.875f);
		
		m_blueNumberUVs[7] = new Vector2(0.375f, 0.875f);
		m_blueNumberUVs[8] = new Vector2(0.25f, 0.875f);
		m_blueNumberUVs[9] = new Vector2(m_fUVGap, 0.875f);
		m_blueNumberUVs[10] = new Vector2(0.25f, 0.75f);
		m_blueNumberUVs[11] = new Vector2(0.375f, 0.625f);
		
		m_blueNumberUVs[12] = new Vector2(0.25f, 0.625f);
		m_blueNumberUVs[13] = new Vector2(m_fUVGap, 0.625f);
		m_blueNumberUVs[14] = new Vector2(0.0f, 0.625f);
		m_blueNumberUVs[15] = new Vector2(0.875f, 0.75f);
		m_blueNumberUVs[16] = new Vector2(0.75f, 0.75f);
		m_blueNumberUVs[17] = new Vector2(0.625f, 0.75f);
		m_blueNumberUVs[18] = new Vector2(0.5f, 0.75f);
		m_blueNumberUVs[19] = new Vector2(0.375f, 0.75f);
		
		//Red
		m_redNumberUVs[0] = new Vector2(0.5f, 0.625f);
		m_redNumberUVs[1] = new Vector2(0.625f, 0.5f);
		m_redNumberUVs[2] = new Vector2(0.5f, 0.5f);
		m_redNumberUVs[3] = new Vector2(0.375f, 0.5f);
		m_redNumberUVs[4] = new Vector2(0.25f, 0.5f);
		m_redNumberUVs[5] = new Vector2(m_fUVGap, 0.5f);
		m_redNumberUVs[6] = new Vector2(0.0f, 0.5f);
		m_redNumberUVs[7] = new Vector2(0.875f, 0.625f);
		m_redNumberUVs[8] = new Vector2(0.75f, 0.625f);
		m_redNumberUVs[9] = new Vector2(0.625f, 0.625f);
		
		m_redNumberUVs[10] = new Vector2(0.75f, 0.5f);
		m_redNumberUVs[11] = new Vector2(0.875f, 0.375f);
		m_redNumberUVs[12] = new Vector2(0.75f, 0.375f);
		m_redNumberUVs[13] = new Vector2(0.625f, 0.375f);
		m_redNumberUVs[14] = new Vector2(0.5f, 0.375f);
		m_redNumberUVs[15] = new Vector2(0.375f, 0.375f);
		
		m_redNumberUVs[16] = new Vector2(0.25f, 0.375f);
		m_redNumberUVs[17] = new Vector2(m_fUVGap, 0.375f);
		m_redNumberUVs[18] = new Vector2(0.0f, 0.375f);
		m_redNumberUVs[19] = new Vector2(0.875f, 0.5f);
	
		SetTileCount(98);
	}
	
	void Awake()
	{
		m_goOne = CUtil.FindChild( this.gameObject,"one" );
		m_goTen = CUtil.FindChild( this.gameObject,"ten" );
		
		this.SetTileCount(98);
		this.Show( false );
	}
	
	public void StartUp()
	{
	}
	
	/// <summary>
	/// This only toggles the renderers; Update keeps changing alpha while they are hidden.
	/// </summary>
	public void Show( bool bShow )
	{
		if( bShow )
		{
			m_goOne.renderer.enabled = true;
			m_goTen.renderer.enabled = true;
		}else
		{
			m_goOne.renderer.enabled = false;
			m_goTen.renderer.enabled = false;
		}
	}
	
	void SetTileCount()
	{
		// Counts from 0 to 99 keep both lookups inside the 20-entry tables; for 47, entries 4 and
		// 17 are read.
		int nTens = m_nCounter / 10;
		int nOnes = m_nCounter % 10;
	
		MeshFilter mfTen=(MeshFilter)m_goTen.GetComponentInChildren(typeof(MeshFilter));
		MeshFilter mfOne=(MeshFilter)m_goOne.GetComponentInChildren(typeof(MeshFilter));

		Vector2[] newUVs = new Vector2[4];
		Vector2[] newUVs2 = new Vector2[4];
		Vector2[] colors;
		
		if (m_nCounter <= 20) {
			colors = this.m_redNumberUVs;
		} else {
			colors = this.m_blueNumberUVs;
		}
		
		//TEN
		newUVs[0]=colors[nTens];
		// The four corners span one m_fUVGap-sized cell from the stored corner.
		newUVs[1]=colors[nTens]+new Vector2(m_fUVGap,0.0f);
		newUVs[2]=colors[nTens]+new Vector2(0.0f,m_fUVGap);
		newUVs[3]=colors[nTens]+new Vector2(m_fUVGap,m_fUVGap);
		
		mfTen.mesh.uv=newUVs;
		//ONE
		newUVs2[0]=colors[nOnes+10];
		newUVs2[1]=colors[nOnes+10]+new Vector2(m_fUVGap,0.0f);
		newUVs2[2]=colors[nOnes+10]+new Vector2(0.0f,m_fUVGap);
		newUVs2[3]=colors[nOnes+10]+new Vector2(m_fUVGap,m_fUVGap);
		
		mfOne.mesh.uv=newUVs2;
	}
	
	public void SetTileCount( int nCount )
	{
		m_nCounter = nCount;
		this.SetTileCount();
	}
	
	public int GetTileCount()
	{
		return m_nCounter;	
	}
	
	void Update()
	{
		if (m_blink) {
			// blinkTimeElapse rises at 2 / BLINK_TIME per second, so it reaches 2 and wraps after
			// 0.6 s.
			this.blinkTimeElapse += Time.deltaTime * (1.0f / CTileCounter.BLINK_TIME) * 2;
			if (this.blinkTimeElapse >= 2.0f) {
				this.blinkTimeElapse = 0.0f;
			}
			// SmoothStep clamps at 1, so alpha stays 1 for the second half of the cycle; at an
			// elapsed value of 0.5, PingPong gives 0.5 and alpha is 0.
			float alpha = 1.0f - Mathf.PingPong (Mathf.SmoothStep (0.0f, 1.0f, this.blinkTimeElapse), 0.5f) * 2;
			this.setAlpha (alpha);
		}
	}

	/// <summary>
	/// Color is a struct, so each colour is read, changed and written back to the material.
	/// </summary>
	void setAlpha(float alpha) {
		Color col;
		col = m_goOne.renderer.material.color;
		col.a = alpha;
		m_goOne.renderer.material.color = col;
		col = m_goTen.renderer.material.color;
		col.a = alpha;
		m_goTen.renderer.material.color = col;
	}

}
