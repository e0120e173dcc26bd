// 판정 관련
public partial class CYaku
{
	/// <summary>
	/// Values are implicit and consecutive. Each rule set sits between its MIN and MAX markers, so
	/// a test of MIN &lt; value &lt; MAX selects that set, and a new value must go inside the right
	/// pair. Inserting one shifts every later number.
	/// </summary>
	public enum MJ_YAKU_TYPE
	{
		MJYT_NONE = 0,

		//JP 국내 역 함수 등록 순서 변경 하지 말것
		MJYT_JAPAN_MIN = 1,

        /// <summary>
        /// Numbering starts here at 2 because the Japanese MIN marker holds 1. DORA ends the block
        /// at 56, and MJYT_JAPAN_MAX is 57.
        /// </summary>
        MJYT_JP_RIICHI,                   // 리치
        MJYT_JP_DOUBLE_RIICHI,               // 더블리치
        MJYT_JP_PINFU,                   // 핑후
        MJYT_JP_TANYAO,                   // 탕야오
        MJYT_JP_IIPEEKOO,                  // 이페코
        MJYT_JP_MENZEN_TSUMO,               // 멘젠칭모
        MJYT_JP_YAKUHAI_HAKU,                  // 역패 하쿠
        MJYT_JP_YAKUHAI_HATSU,                  // 역패 하츠
        MJYT_JP_YAKUHAI_CHUN,                  // 역패 츈
        MJYT_JP_YAKUHAI_JAN_TON,               // 역패 장풍동
        MJYT_JP_YAKUHAI_JAN_NAN,               // 역패 장풍남
        MJYT_JP_YAKUHAI_JAN_SHA,               // 역패 장풍서
        MJYT_JP_YAKUHAI_JAN_PEI,               // 역패 장풍북
        MJYT_JP_YAKUHAI_TON,                  // 역패 자풍동
        MJYT_JP_YAKUHAI_NAN,                  // 역패 자풍남
        MJYT_JP_YAKUHAI_SHA,                  // 역패 자풍서
        MJYT_JP_YAKUHAI_PEI,                  // 역패 자풍북
        MJYT_JP_HAIDEI_TSUMO,               // 해저로월
        MJYT_JP_HAIDEI_RON,                  // 해저촤기
        MJYT_JP_RINJANKAIHOO,               // 영상개화
        MJYT_JP_CHANKAN,                  // 창깡
        MJYT_JP_IPPATSU,                  // 일발
        MJYT_JP_SANSHOKUDOUJUN,               // 삼색동순
        MJYT_JP_SANSHOKUDOUKOO,               // 삼식동각
        MJYT_JP_IKKITSUUKAN,               // 일기통관
        MJYT_JP_TOITOIHOU,                  // 또이또이
        MJYT_JP_CHIITOITSU,                  // 치또토이츠
        MJYT_JP_CHANTA,                  // 잔타
        MJYT_JP_HONROUTOU,                  // 혼노두
        MJYT_JP_SANANKOU,                  // 산앙각
        MJYT_JP_SANKANTSU,                  // 산깡츠
        MJYT_JP_SHOUSANGEN,                  // 소삼원
        MJYT_JP_JUNCHANTA,                  // 준치탄
        MJYT_JP_HONIISOO,                  // 혼일색
        MJYT_JP_RYANPEIKOU,                  // 양양백
        MJYT_JP_NAGASHIMANKAN,               // 류영만관
        MJYT_JP_RENHOU,                     // 인화
        MJYT_JP_CHINIISOO,                  // 청일색
        MJYT_JP_CHUURENPOOTOO,               // 구련보등
        MJYT_JP_RYUUIISOU,                  // 류일색
        MJYT_JP_SUUANKOU,                  // 사앙각
        MJYT_JP_SUUKANTSU,                  // 사깡츠
        MJYT_JP_CHINROUTOU,                  // 청노두
        MJYT_JP_KOKUSHIMUSOU,               // 국사무쌍
        MJYT_JP_DAISANGEN,                  // 대삼원
        MJYT_JP_SHOUSUUSHI,                  // 소사희
        MJYT_JP_TSUIISOU,                  // 자일색
        MJYT_JP_DAISHARIN,                  // 대차륜
        MJYT_JP_TENHOU,                     // 천화
        MJYT_JP_CHIHOU,                     // 지화
        MJYT_JP_DAISUUSHI,                  // 대사희
        MJYT_JP_KOKUSHIMUSOU_X2,               // 국사무쌍13면
        MJYT_JP_SUUANKOU_X2,               // 사앙각단기
        MJYT_JP_CHUURENPOOTOO_X2,            // 순정구련보등
        MJYT_JP_DORA,                     // 도라

        MJYT_JAPAN_MAX,

		//JP 참고역 함수 등록 순서 변경 하지 말것
		MJYT_JAPAN_ETC_MIN,
        /// <summary>
        /// These four run from 59 to 62, past MJYT_JAPAN_MAX, so a check bounded by the main
        /// Japanese markers never includes them.
        /// </summary>
        MJYT_JP_DOUBLE_TON,               // 두번동
        MJYT_JP_DOUBLE_NAN,               // 두번남
        MJYT_JP_DOUBLE_SHA,               // 두번서
        MJYT_JP_DOUBLE_PEI,               // 두번북
        MJYT_JAPAN_ETC_MAX,

        //TW 대만 역 함수 등록 순서 변경 하지 말것 추가는 상관 없음
MJYT_TAIWAN_MIN,

        /// <summary>
        /// The Taiwanese values run from 65 for TSUMO to 110 for TENHOU. New entries belong before
        /// MJYT_TAIWAN_MAX so the range test still covers them.
        /// </summary>
        MJYT_TW_TSUMO,   // 즈모
        MJYT_TW_MENZEN_RON,   // 명전론
        MJYT_TW_TANYAO,   // 추포청
        MJYT_TW_HWAKAN,   // 도허강
        MJYT_TW_CHANKAN,
        MJYT_TW_RINJANKAIHOO,
        MJYT_TW_HAIDEI_TSUMO,   // 거터즈모
        MJYT_TW_HAIDEI_RON,   // 해저론
        MJYT_TW_YAKUHAI_JAN_TON,   // 장 동
        MJYT_TW_YAKUHAI_JAN_NAN,   // 장 레이
        MJYT_TW_YAKUHAI_JAN_SHA,   // 장 쟈
        MJYT_TW_YAKUHAI_JAN_PEI,   // 장 포예
        MJYT_TW_YAKUHAI_TON,   // 자 동
        MJYT_TW_YAKUHAI_NAN,   // 자 레이
        MJYT_TW_YAKUHAI_SHA,   // 자 쟈
        MJYT_TW_YAKUHAI_PEI,   // 자 포예
        MJYT_TW_YAKUHAI_HAKU,   // 백판
        MJYT_TW_YAKUHAI_HATSU,   // 보판
        MJYT_TW_YAKUHAI_CHUN,   // 중판
        MJYT_TW_HWA,   // 화패
        MJYT_TW_DOCKCHUNG,   // 독장
        MJYT_TW_CHUNG,   // 중장
        MJYT_TW_BANGUIN,   // 방귀
        MJYT_TW_SANANKOU,   // 삼 커
        MJYT_TW_PINFU,   // 평호
        MJYT_TW_JUNGUIN,   // 준귀
        MJYT_TW_KAN_CLOSE,   // 감장
        MJYT_TW_IKKITSUUKAN,   // 일기통관
        MJYT_TW_MENZEN_TSUMO,   // 명전 즈모
        MJYT_TW_SHOUSANGEN,   // 소삼 원판
        MJYT_TW_HONIISOO,   // 혼일색
        MJYT_TW_PANGPANGHOU,   // 팡팡호
        MJYT_TW_JICHUNG,   // 집귀
        MJYT_TW_SUUANKOU,   // 사 커
        MJYT_TW_CHILCHANGIL,   // 칠창일
        MJYT_TW_PALSUNGWAHAE,   // 팔 퀀
        MJYT_TW_DAISANGEN,   // 대삼 원판
        MJYT_TW_TENCHUNG,   // 천장
        MJYT_TW_CHINIISOO,   // 청일색
        MJYT_TW_SHOUSUUSHI,   // 소사 기각
        MJYT_TW_OUSANGEN,   // 오삼원판
        MJYT_TW_CHIHOU,   // 지 호
        MJYT_TW_RENHOU,   // 인호
        MJYT_TW_DAISUUSHI,
        MJYT_TW_TSUIISOU,
        MJYT_TW_TENHOU,   // 천호

        MJYT_TAIWAN_MAX,


        /// <summary>
        /// The last value, 112, is above every other member.
        /// </summary>
        MJYT_MAX
	}

	public enum MJ_YAKU_STATE_TYPE
	{
		MJY_STATE_NONE = 0,
		MJY_STATE_TENPAI,
		MJY_STATE_AGARI,
		MJY_STATE_AGARIX2,
	};

	/// <summary>
	/// Each value is a power of two, so several kinds can be ORed into one mask, e.g. RYANMEN |
	/// SHANPON = 34. NONE is the bit 1, not 0, so an empty mask of 0 differs from one that holds
	/// NONE.
	/// </summary>
	public enum MJ_YAKU_READY_TYPE
    {
        MJY_READY_NONE = 1,
        MJY_READY_RYANMEN = 2,
        MJY_READY_KANCHAN = 4,
        MJY_READY_PENCHAN = 8,
        MJY_READY_DANKI = 16,
        MJY_READY_SHANPON = 32,
        MJY_READY_9 = 64,
        MJY_READY_13 = 128,
    };

	public enum MJ_YAKU_TENPAI_TYPE
	{
		MJY_TENPAI_NONE = 0,
		MJY_TENPAI_FORM ,
		MJY_TENPAI_NORMAL
	};

	public enum MJ_YAKU_RIICHI
	{
		MJY_RIICHI_NONE = 0,
		MJY_RIICHI_NORMAL,
		MJY_RIICHI_DOUBLE
	};

	/// <summary>
	/// These are also bit flags with NONE as 1, so test a flag with a bitwise AND, not a comparison
	/// with 0.
	/// </summary>
	public enum MJ_YAKU_WAITING_TILE_TYPE
	{
		MJY_WAITING_NONE = 1,
		MJY_WAITING_FREETEN = 2,
		MJY_WAITING_ALLOPEN = 4,
		MJY_WAITING_NOYAKU = 8,
		MJY_WAITING_OPEN3 = 16,
	};

	public enum YAKU_MAKE_ORDER
	{
		YAKU_MAKE_ORDER_PONCHI = 0,
		YAKU_MAKE_ORDER_CHIPON,         // NOT USE
	};
}
