/*
 * Holds one store item's display and purchase data: category, tag, price, currency, the GP or
 * period it grants and its place in a sorted list. SetCurrencyInfo derives the currency kind, the
 * thousands-separator style and the price format string from a store currency code. CompareTo
 * orders items by m_sortIndex.
 */
using UnityEngine;
using System;

public class CItem : IComparable
{
	public enum TAG
	{
		NORMAL = 0,	//通常
		NEW,		//NEW
		HOT,		//Hot
		BEST,		//Best
		EVENT,		//Event
		SALE,		//Sale
		BONUS,		//Bonus
	};

	public enum CATEGORY
	{
		INVALID = 0,			//不正値
		CHARGE_DAY,				//期間課金
		CHARGE_GP,				//ＧＰ課金
		SUPPORT_RENAME,			//サポート：リネーム
		SUPPORT_RECORD_ERASER,	//サポート：戦績消去
		SUPPORT_DIS_POINT_RESET	//サポート：卓減点リセット
	};

	public enum CURRENCY
	{
    	DOLLAR,		//$ ドル
		YEN,		//￥ 円
		POUND,		//￡ ポンド
		EURO,       // €
		KR,
		FR,
		INVALID = -1
	};

	public enum CURRENCY_COMMA
	{
		DEFAULT,			// 3桁
		EURO,
	};

	public bool m_visible = false;
	public bool m_nowOnSale = false;
	public ushort m_sortCategory = 1;

	public string m_icon = string.Empty;
	public string m_descID = string.Empty;
	public int m_itemID = 0;
	public CATEGORY m_itemTYPE = CATEGORY.INVALID;
	public string m_name = string.Empty;
	public TAG m_tag = TAG.NORMAL;
	public float m_price = 0;
	public CURRENCY m_currency = CURRENCY.DOLLAR;
	public CURRENCY_COMMA m_currencyComma = CURRENCY_COMMA.DEFAULT;
	/// <summary>
	/// Numeric format string for the price; null until SetCurrencyInfo runs.
	/// </summary>
	public string m_currencyFormat;
	public ushort m_sortIndex = 0;			// ソート済みリストでの番号
	public int m_gp = 0;					// 購入後入手ＧＰ
	public int m_bonusGp = 0;				// ボーナス分
	public int m_period = 0;				// 購入後使用期間
	public int m_bonusPeriod = 0;			// ボーナス加算分

	/// <summary>
	/// 通貨単位情報設定
	/// </summary>
	/// <param name="currencyISO">ISO形式の通貨情報文字列</param>
	public void SetCurrencyInfo( string  currencyISO )
	{
		// The defaults are reset first, so a repeated call does not keep the comma style or format
		// left by an earlier code.
		m_currencyFormat	= "F2";					//	iOS と Androidでは同じ指定
		m_currencyComma		= CURRENCY_COMMA.DEFAULT;
		
		// Matching uses Contains, so the code may sit inside a longer string, and the first match
		// in this order wins; several dollar-area codes all map to DOLLAR.
		if(			currencyISO.Contains( "USD")  ) { m_currency =  CURRENCY.DOLLAR;}	// アメリカ･ドル
		else if(	currencyISO.Contains( "MXN")  ) { m_currency =  CURRENCY.DOLLAR;}	// メキシコ・ペソ
		else if(	currencyISO.Contains( "CAD")  ) { m_currency =  CURRENCY.DOLLAR;}	// カナダ･ドル
		else if(	currencyISO.Contains( "AUD")  ) { m_currency =  CURRENCY.DOLLAR;}	// オーストラリア･ドル
		else if(	currencyISO.Contains( "NZD")  ) { m_currency =  CURRENCY.DOLLAR;}	// ニュージーランド･ドル
		else if(	currencyISO.Contains( "GBP")  ) { m_currency =  CURRENCY.POUND;}	// イギリス ポンド
		else if(	currencyISO.Contains( "EUR")  ) { m_currency =  CURRENCY.EURO;		// 欧州各国ユーロ
						m_currencyComma		= CURRENCY_COMMA.EURO;		// 千単位で , がくる
		}	
		else if(	currencyISO.Contains( "SEK")  ) { m_currency =  CURRENCY.KR;		// スウェーデン クローネ
						m_currencyComma		= CURRENCY_COMMA.EURO;		// 千単位で , がくる
		}
		else if(	currencyISO.Contains( "DKK")  ) { m_currency =  CURRENCY.KR;		// デンマーク クローネ
						m_currencyComma		= CURRENCY_COMMA.EURO;		// 千単位で , がくる
		}
		else if(	currencyISO.Contains( "NOK")  ) { m_currency =  CURRENCY.KR;		// ノルウエー クローネ
						m_currencyComma		= CURRENCY_COMMA.EURO;		// 千単位で , がくる
		}
		else if(	currencyISO.Contains( "CHF")  ) { m_currency =  CURRENCY.FR;}	//スイス フラン
		else if(	currencyISO.Contains( "JPY")  ) { m_currencyFormat = "0.#";	// 小数表示桁は無
									// Yen uses the 0.# pattern, which prints at most one decimal
									// digit and drops it when zero: 120 gives 120 and 120.5 gives
									// 120.5. CNY also maps to YEN but keeps F2.
									m_currency =  CURRENCY.YEN;
		}
		else if(	currencyISO.Contains( "CNY")  ) { m_currency =  CURRENCY.YEN;	// 人民元
		}
		else
		{
			//ない
			CUtil.LogError("wrong price string type : " + currencyISO);
			// An unrecognised code is logged and treated as YEN, with the F2 format set above.
			m_currency =  CURRENCY.YEN;	
		}
		return;
	}
    #region IComparable member

    /// <summary>
    /// Subtracts the sort indices; both are ushort and are promoted to int, so the result cannot
    /// overflow: 3 against 10 gives -7, which places this item first. Anything that is not a CItem,
    /// including null, compares as 1, so this item sorts after it.
    /// </summary>
    public int CompareTo(object obj)
    {
        CItem item = obj as CItem;
        if (item != null)
        {
            return m_sortIndex - item.m_sortIndex;
        }

        return 1; // 比較対象が間違ってる
    }

    #endregion
}
