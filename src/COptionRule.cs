/*
 * Holds optional match rules as a 100-byte table indexed by MJ_OPTION_RULE_JP_TYPE, plus a
 * one-byte custom flag, and converts them to and from a packed 101-byte form. set_default_value
 * fills the table for a given MJ_MATCH_PLAY_TYPE. check_custum_rule compares the current table
 * against those same per-type defaults to set the custom flag, so the two methods must be changed
 * together. The query methods each read one slot and map its small code to a boolean, a point
 * value, a tile count or seconds, logging and falling back to a fixed value when the slot holds an
 * unexpected code.
 */
using System;
using System.Runtime.InteropServices;
using static GlobalDefines;

/// <summary>
/// Serves only as a container for the rule constant, enum and struct; it declares no instance
/// members of its own.
/// </summary>
public class COptionRule
{
	/// <summary>
	/// Fixes the rule array length and therefore the serialized size; only the first 22 slots are
	/// named by the enum, and the rest stay zero after set_default_value and are read by no named
	/// query.
	/// </summary>
	private const Int32 MJ_OPTION_RULE_JP_MAX = 100;
	
	/// <summary>
	/// Each member is an index into rule, so renumbering or inserting a member shifts the byte
	/// layout produced by GetBytes and mismatches data written with the old numbering.
	/// </summary>
	public enum MJ_OPTION_RULE_JP_TYPE
	{
		/// <summary>
		/// Cleared to 0 by set_default_value and ignored by check_custum_rule, so it never makes a
		/// table count as custom.
		/// </summary>
		MJOR_SETUPED					=	0,
		/// <summary>
		/// Written by set_default_value as 0, 1 or 2 depending on match type, but not compared in
		/// check_custum_rule.
		/// </summary>
		MJOR_MATCH_PLAY_MODE			=	1,
		
		MJOR_YAKU_KUITAN		=	2,
		MJOR_YAKU_KUIKAE		=	3,
		MJOR_YAKU_DAISHARIN		=	4,
		MJOR_YAKU_RENHOU		=	5,
		MJOR_YAKU_PINFUTSUMO	=	6,
		
		MJOR_GRADE_START		=	7,
		MJOR_GRADE_GOAL			=	8,
		MJOR_GRADE_YAKIDORI		=	9,
		MJOR_GRADE_UMA			=	10,
		MJOR_GRADE_COLDGAME		=	11,
		
		MJOR_AGARI_5JANG2FAN		=	12,
		MJOR_AGARI_LASTCOMPLETE		=	13,
		MJOR_AGARI_MULTIRON			=	14,
		MJOR_AGARI_FORMTENPAI		=	15,
		MJOR_AGARI_NOETENDARKMARK	=	16,

		MJOR_ETC_URADORA				=	17,
		MJOR_ETC_KANDORA				=	18,
		MJOR_ETC_REDTILE				=	19,
		MJOR_ETC_LIMITTIME				=	20,
		MJOR_ETC_TIMEOUT				=	21,

		/// <summary>
		/// Equals 22 and only marks the end of the named slots; the array itself is sized by
		/// MJ_OPTION_RULE_JP_MAX.
		/// </summary>
		MJOR_OPTION_RULE_JP_MAX
	}
	
	// -----------------------------
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct mj_option_rule_jp_desc_s
	{
		/// <summary>
		/// With Pack = 1 this marshals as 100 inline signed bytes followed by the bool as one byte,
		/// so Marshal.SizeOf gives 101.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = COptionRule.MJ_OPTION_RULE_JP_MAX)]
		public SByte[] rule;
		/// <summary>
		/// I1 forces a one-byte bool so the packed size matches the single byte that GetBytes and
		/// SetBytes handle.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		private bool custom;
		
		/// <summary>
		/// The argument is ignored; calling this constructor is what allocates the 100-slot array,
		/// which a default-constructed value lacks, and every other member indexes rule directly.
		/// </summary>
		public mj_option_rule_jp_desc_s( Int32 dummy )
		{
			rule = new SByte[MJ_OPTION_RULE_JP_MAX];
			custom = false;
		}

		/// <summary>
		/// Clones the array so the copy and src can be edited independently; src must already have
		/// an allocated rule.
		/// </summary>
		public mj_option_rule_jp_desc_s( mj_option_rule_jp_desc_s src )
		{
			rule = (SByte[])src.rule.Clone();
			custom = src.custom;
		}


		/// <summary>
		/// Writes the 100 rule bytes followed by the custom byte, the same order SetBytes reads
		/// back.
		/// </summary>
		public Byte[] GetBytes()
		{
			// Marshal.SizeOf follows the attributes, so len is 101 and tracks
			// MJ_OPTION_RULE_JP_MAX if that constant changes.
			int len = Marshal.SizeOf( this );
			byte[] ar = new byte[len];
			
			int offset = 0;
			// BlockCopy copies raw bytes, so each SByte keeps its bit pattern, for example -1
			// becomes 0xFF.
			System.Buffer.BlockCopy(rule, 0, ar, offset, rule.Length);
			offset += rule.Length;
			// BitConverter.GetBytes for a bool returns a single byte, 1 for true and 0 for false,
			// and only that byte is copied.
			byte[] binary_custom = System.BitConverter.GetBytes(custom);
			System.Buffer.BlockCopy(binary_custom, 0, ar, offset, 1);
			offset += 1;

			return ar;
		}

		/// <summary>
		/// Reads 101 bytes starting at offset into the existing rule array, which must already hold
		/// 100 slots; ar must contain at least offset + 101 bytes or BlockCopy and ToBoolean throw.
		/// The offset increments stay inside this method, so a caller reading consecutive records
		/// advances its own offset by 101.
		/// </summary>
		public void	SetBytes(Byte[] ar, int offset)
		{
		
			System.Buffer.BlockCopy(ar, offset, rule, 0, rule.Length);
			offset += rule.Length;
			// ToBoolean treats any non-zero byte as true.
			custom = System.BitConverter.ToBoolean(ar,offset);
			offset += 1;
		}
		
		/// <summary>
		/// Produces the standard table for a match type; check_custum_rule treats exactly these
		/// values as non-custom.
		/// </summary>
		public void set_default_value( MJ_MATCH_PLAY_TYPE match_play_type )
		{
			// Clears all 100 slots first, so the unnamed slots, MJOR_SETUPED and any slot not
			// assigned below end at zero.
			for( int i=0; i<MJ_OPTION_RULE_JP_MAX; i++ ) {
				rule[i] = 0;
			}
		
			custom = false;

			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_KUITAN]		=	0;	//	喰断_有
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_KUIKAE]		=	1;	//	喰替_無
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_DAISHARIN]	=	0;	//	大車輪_有
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_RENHOU]		=	0;	//	人和_有
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_PINFUTSUMO]	=	0;	//	ピンヅモ_2符
			
			// Match types not listed here leave MJOR_MATCH_PLAY_MODE, MJOR_GRADE_START and
			// MJOR_GRADE_GOAL at zero. Example: MJMPT_MAIN_HALF sets start code 1 and goal code 2,
			// which get_grade turns into 25000 and 30000.
			switch( match_play_type ) {
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_SINGLE:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_SINGLE:
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_MATCH_PLAY_MODE]	=	2;
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START]		=	0;		//	開始持ち点_20000
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_GOAL]		=	1;		//	トップ条件_25000
				break;
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_QUARTER:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER:
			case MJ_MATCH_PLAY_TYPE.MJMPT_CPU:
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_MATCH_PLAY_MODE]	=	0;
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START]		=	0;		//	開始持ち点_20000
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_GOAL]		=	1;		//	トップ条件_25000
				break;
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_HALF:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF:
			case MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL:
			case MJ_MATCH_PLAY_TYPE.MJMPT_NORMAL:
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_MATCH_PLAY_MODE]	=	1;
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START]		=	1;		//	開始持ち点_25000
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_GOAL]		=	2;		//	トップ条件_30000
				break;
			}
			
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_YAKIDORI]		=	0;		//	焼き鳥_無
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_UMA]			=	1;		//	馬_5000
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_COLDGAME]		=	0;

			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_5JANG2FAN]		=	1;		//	5_200符1_無	
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_LASTCOMPLETE]	=	0;		//	西入不完全流局_有
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_MULTIRON]		=	0;		//	ダブロン_有
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_FORMTENPAI]		=	0;		//	投了_有
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_NOETENDARKMARK]	=	1;		//	大明カン目禁止_有
			
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_URADORA]			=	0;		//	裏ドラ_有
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_KANDORA]			=	0;		//	カンドラ_有
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_REDTILE]			=	1;		//	赤牌_3
			
			// Groups types differently from the switch above: main, friend and CPU/tutorial/normal
			// types get codes 0, 1 and 2, which get_time_of_limited maps to 6, 7 and 8 seconds.
			switch( match_play_type ) {
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_QUARTER:
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_HALF:
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_SINGLE:
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_LIMITTIME]		=	0;		//	思考時間_6秒
				break;
			
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_SINGLE:
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_LIMITTIME]		=	1;		//	思考時間_7秒
				break;
			
			case MJ_MATCH_PLAY_TYPE.MJMPT_CPU:
			case MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL:
			case MJ_MATCH_PLAY_TYPE.MJMPT_NORMAL:
				rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_LIMITTIME]		=	2;		//	思考時間_8秒
				break;
			}
			
			rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_TIMEOUT]			=	0;		//	タイムアウト_有
			custom = false;
		}
	
		/// <summary>
		/// Resets custom, then sets it true and returns at the first slot that differs from what
		/// set_default_value writes for the same match_play_type; if every compared slot matches,
		/// custom stays false. Slots 0, 1 and 22 to 99 are not compared.
		/// </summary>
		public void check_custum_rule( MJ_MATCH_PLAY_TYPE match_play_type )
		{
			custom = false;

			// 喰断_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_KUITAN] != 0x00 ) {	custom = true; return;	}
			//	喰替_無
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_KUIKAE] != 0x01 ) {	custom = true; return;	}
			//	大車輪_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_DAISHARIN] != 0x00 ) {	custom = true; return;	}
			//	人和_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_RENHOU] != 0x00 ) {	custom = true; return;	}
			//	ピンヅモ_2符
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_PINFUTSUMO] != 0x00 ) {	custom = true; return;	}

			// These groups must mirror the first switch in set_default_value. Example:
			// MJMPT_MAIN_HALF with a start code of 0 differs from the expected 1, so custom
			// becomes true. A type not listed skips these two checks.
			switch( match_play_type ) {
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_QUARTER:
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_SINGLE:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_SINGLE:
			case MJ_MATCH_PLAY_TYPE.MJMPT_CPU:
				//	開始持ち点_20000
				if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START] != 0x00 ) {	custom = true; return;	}
				//	トップ条件_25000
				if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_GOAL] != 0x01 ) {	custom = true; return;	}
				break;
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_HALF:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF:
			case MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL:
			case MJ_MATCH_PLAY_TYPE.MJMPT_NORMAL:
				//	開始持ち点_25000
				if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START] != 0x01 ) {	custom = true; return;	}
				//	トップ条件_30000
				if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_GOAL] != 0x02 ) {	custom = true; return;	}
				break;
			}

			//	焼き鳥_無
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_YAKIDORI] != 0x00 ) {	custom = true; return;	}
			//	馬_5000
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_UMA] != 0x01 ) {	custom = true; return;	}
			//	コールドゲーム_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_COLDGAME] != 0x00 ) {	custom = true; return;	}

			// 5_200符1_無	
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_5JANG2FAN] != 0x01 ) {	custom = true; return;	}
			//	西入不完全流局_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_LASTCOMPLETE] != 0x00 ) {	custom = true; return;	}
			//	ダブロン_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_MULTIRON] != 0x00 ) {	custom = true; return;	}
			//	投了_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_FORMTENPAI] != 0x00 ) {	custom = true; return;	}
			//	大明カン目禁止_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_NOETENDARKMARK] != 0x01 ) {	custom = true; return;	}
			
			//	裏ドラ_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_URADORA] != 0x00 ) {	custom = true; return;	}
			//	カンドラ_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_KANDORA] != 0x00 ) {	custom = true; return;	}
			//	赤牌_3
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_REDTILE] != 0x01 ) {	custom = true; return;	}
			
			// Mirrors the time-limit switch in set_default_value; an unlisted type skips the time
			// check.
			switch( match_play_type ) {
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_QUARTER:
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_HALF:
			case MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_SINGLE:
				//	思考時間_6秒
				if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_LIMITTIME] != 0x00 ) {	custom = true; return;	}
				break;
			
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF:
			case MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_SINGLE:
				//	思考時間_7秒
				if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_LIMITTIME] != 0x01 ) {	custom = true; return;	}
				break;
			
			case MJ_MATCH_PLAY_TYPE.MJMPT_CPU:
			case MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL:
			case MJ_MATCH_PLAY_TYPE.MJMPT_NORMAL:
				//	思考時間_8秒
				if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_LIMITTIME] != 0x02 ) {	custom = true; return;	}
				break;
			}
			//	タイムアウト_有
			if( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_TIMEOUT] != 0x00 ) {	custom = true; return;	}
			//ここまで来たら通常のプレイルールと同じ
		}
		
		// ----------------------------
		public bool		recognize( MJ_OPTION_RULE_JP_TYPE type )
		{
			// Generic on/off read for any slot: code 0 means enabled and returns true, code 1
			// returns false. A type value outside 0 to 99 makes the array access throw.
			if( rule[(int)type] == 0 ) {
				return true;
			} else if( rule[(int)type] == 1 ) {
				return false;
			}
			
			// Any other code is logged and treated as enabled.
			CUtil.Log( "# ERROR # unknown option rule value" );
			return true;
		}

		/// <summary>
		/// Maps the MJOR_YAKU_PINFUTSUMO code to add_fan: code 0 gives 2, code 1 gives 1, and
		/// anything else logs and gives 1.
		/// </summary>
		public int	mj_optionrule_get_fan_of_pinfutsumo()
		{
			int add_fan;
			
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_PINFUTSUMO] ) {
			case 0: add_fan = 2; break;
			case 1: add_fan = 1; break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				add_fan = 1;
				break;
			}
			return add_fan;
		}
		
		/// <summary>
		/// Converts a point-related slot's code into points using a separate table per type; an
		/// unexpected code, or a type not handled below, logs and returns 0. Example:
		/// MJOR_GRADE_UMA with code 2 returns 10000.
		/// </summary>
		public Int32	get_grade( MJ_OPTION_RULE_JP_TYPE type )
		{
			SByte val = rule[(int)type];
			
			switch( type ) {
			case MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START:
				if( val == 0 ) {
					return 20000;
				} else if( val == 1 ) {
					return 25000;
				}
				CUtil.Log( "# ERROR # unknown option rule value" );
				return 0;
			
			case MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_GOAL:
				// Goal code 0 returns 0, the same value returned for an unknown code.
				if( val == 0 ) {
					return 0;
				} else if( val == 1 ) {
					return 25000;
				} else if( val == 2 ) {
					return 30000;
				}
				
				CUtil.Log( "# ERROR # unknown option rule value" );
				return 0;
			
			case MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_YAKIDORI:
				if( val == 0 ) {
					return 0;
				} else if( val == 1 ) {
					return 1000;
				} else if( val == 2 ) {
					return 5000;
				}
				
				CUtil.Log( "# ERROR # unknown option rule value" );
				return 0;
			
			case MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_UMA:
				if( val == 0 ) {
					return 0;
				} else if( val == 1 ) {
					return 5000;
				} else if( val == 2 ) {
					return 10000;
				}
				CUtil.Log( "# ERROR # unknown option rule value" );
				return 0;
			
			case MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_NOETENDARKMARK:
				if( val == 0 ) {
					return 0;
				} else if( val == 1 ) {
					return 3000;
				}
				CUtil.Log( "# ERROR # unknown option rule value" );
				return 0;
			
			// Any other type, such as MJOR_ETC_REDTILE, logs and returns 0 without interpreting
			// its code.
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				return 0;
			}
		}
		
		/// <summary>
		/// Uses the same 0-is-true, 1-is-false mapping as recognize, but an unexpected code logs
		/// and keeps the initial true; the recognize methods below follow this pattern for their
		/// own slots.
		/// </summary>
		public bool		mj_optionrule_recognize_kuitan()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_KUITAN] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}
			
			return enable;
		}
		
		
		public bool mj_optionrule_recognize_kuikae()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_KUIKAE] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}
			
			return  enable;
		}
		
		public bool mj_optionrule_recognize_daisharin()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_DAISHARIN] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}

			return enable;
		}
		
		public bool mj_optionrule_recognize_renhou()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_YAKU_RENHOU] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}

			return enable;
		}
		
		public Boolean	mj_optionrule_recognize_coldgame()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_COLDGAME] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}
			
			return enable;
		}
		
		public bool mj_optionrule_recognize_5jang2fan()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_5JANG2FAN] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}

			return enable;
		}
		
		public bool mj_optionrule_recognize_lastcomplete()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_LASTCOMPLETE] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}

			return enable;
		}
		
		public bool mj_optionrule_recognize_multiron()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_MULTIRON] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "mj_optionrule_recognize_multiron : # ERROR # unknown option rule value" );
				break;
			}
			
			return enable;
		}
		
		public bool mj_optionrule_recognize_formtenpai()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_FORMTENPAI] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "mj_optionrule_recognize_formtenpai : # ERROR # unknown option rule value" );
				break;
			}
			
			return enable;
		}
		
		
		public bool mj_optionrule_recognize_uradora()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_URADORA] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}
			
			return enable;
		}
		
		public bool mj_optionrule_recognize_kandora()
		{
			Boolean	enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_KANDORA] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}

			return enable;
		}
		
		/// <summary>
		/// Code 0 gives 0 red tiles, 1 gives 3 and 2 gives 4; an unknown code logs and returns the
		/// initial 1, a count that none of the codes produce.
		/// </summary>
		public int		get_num_of_redtile()
		{
			int red = 1;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_REDTILE] ) {
			case 0x00:	red = 0; break;
			case 0x01:	red = 3; break;
			case 0x02:	red = 4; break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}

			return red;
		}
	
		/// <summary>
		/// Codes 0, 1 and 2 give 6, 7 and 8 seconds; an unknown code logs and keeps 6.
		/// </summary>
		public float	get_time_of_limited()
		{
			float limit = 6.0f;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_LIMITTIME] ) {
			case 0x00:	limit = 6.0f; break;
			case 0x01:	limit = 7.0f; break;
			case 0x02:	limit = 8.0f; break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}
			
			return limit;
		}
		
		public Boolean	mj_optionrule_recognize_timeout()
		{
			Boolean enable = true;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_TIMEOUT] ) {
			case 0x00:	enable = true;	break;
			case 0x01:	enable = false;	break;
			default:
				CUtil.Log( "# ERROR # unknown option rule value" );
				break;
			}
			
			return enable;
		}


		/// <summary>
		/// Uses the same table as get_grade for MJOR_GRADE_YAKIDORI, but logs an unknown code
		/// through LogError as its raw number instead of a fixed message.
		/// </summary>
		public int		mj_optionrule_get_grade_of_yakidori()
		{
			int	 yaku;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_YAKIDORI] ) {
			case 0x00:	yaku = 0;		break;
			case 0x01:	yaku = 1000;	break;
			case 0x02:	yaku = 5000;	break;
			default:
				CUtil.LogError(rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_YAKIDORI].ToString());
				yaku = 0;
				break;
			}
			
			return yaku;
		}
		
		/// <summary>
		/// Uses the same table as get_grade for MJOR_GRADE_UMA, returning 0, 5000 or 10000; an
		/// unknown code is logged as its raw value and returns 0.
		/// </summary>
		public int		mj_optionrule_get_grade_of_uma()
		{
			int uma;
			switch( rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_UMA] ) {
			case 0x00:	uma = 0;		break;
			case 0x01:	uma =  5000;	break;
			case 0x02:	uma = 10000;	break;
			default:
				CUtil.LogError(rule[(int)MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_UMA].ToString());
				uma = 0;
				break;
			}
			return uma;
		}	
	}
}
