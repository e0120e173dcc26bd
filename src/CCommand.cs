using System;
using System.Text;

/*
 * 클라이언트, 서버 공용 커맨드
 * 이 파일의 이름은 "서버사이드_문서화_모바일.xlsx" or "서버사이드_문서화_모바일_차이나.xlsx" 파일명과 동일하게 작성해주세요. 
 */

public partial class CCommand
{
    //---------------------------------------------------
    // 에러 코드 시작 값
    //---------------------------------------------------
    private const ushort MESSAGE_ERR_MIN = 200;
    /// <summary>
    /// Each error family owns its own numeric band (common 1, message 200, item 300, game 1000,
    /// match 3000). ERR_to_String relies on these bands not overlapping. These start values must
    /// equal the first member of the matching enum.
    /// </summary>
    private const ushort ITEM_ERR_MIN = 300;
    private const ushort GAME_ERR_MIN = 1000;
    private const ushort MATCH_ERR_MIN = 3000;

    // 공용 커맨드 시작 값
    private const ushort COMMON_MIN = 100;

    // 에러 코드를 스트링 테이블의 설명 문구로 변환
    public static string ERR_to_Descript(uint err, string defaultStringKey)
    {
        // The caller's key is the fallback for any code not listed below. An empty fallback
        // switches to the generic message that carries the raw code.
        string stringKey = defaultStringKey;
        // Case labels from different enums share one switch. Two members with equal numeric values
        // would fail to compile as duplicate cases, so the error bands must stay disjoint.
        switch (err)
        {
            case (uint)MessageServerErrorCode.MSGERR_VERSION:
                stringKey = "ST_INVALID_VERSION";
                break;
            case (uint)MessageServerErrorCode.MSGERR_SAME_ACCOUNT_EXIST:
                stringKey = "ST_CREATE_SNS_ACCOUNT_FAIL_EXIST_ACCOUNT";
                break;
            case (uint)MessageServerErrorCode.MSGERR_SAME_NICK_EXIST:
                stringKey = "ST_CHECK_DUPLICATE";
                break;
            // Banned nickname and banned account name share one message.
            case (uint)MessageServerErrorCode.MSGERR_TOBOO_NICK:
            case (uint)MessageServerErrorCode.MSGERR_TOBOO_ACCOUNT:
                stringKey = "ST_CREATE_ACCOUNT_BADWORD";
                break;
            case (uint)MessageServerErrorCode.MSGERR_OVER_ACCOUNT_SIZE:
                stringKey = "ST_CHANGE_NAME_RULE";
                break;
            case (uint)MessageServerErrorCode.MSGERR_OVER_EMAIL_SIZE:
                stringKey = "ST_CREATE_SNS_ACCOUNT_FAIL_EMAIL_LENGTH";
                break;
            case (uint)MessageServerErrorCode.MSGERR_AUTH_TYPE:
                stringKey = "ST_CREATE_SNS_ACCOUNT_FAIL_AUTH_TYPE";
                break;
            case (uint)MessageServerErrorCode.MSGERR_INVALID_ACCOUNT:
                stringKey = "ST_LOGIN_FAIL_ID";
                break;
            case (uint)MessageServerErrorCode.MSGERR_INVALID_PASSWORD:
                stringKey = "ST_LOGIN_FAIL_PASS";
                break;
            // The same condition is reported by the message server (206) and the game server
            // (1037). Both map to one login-failure text.
            case (uint)MessageServerErrorCode.MSGERR_UIDMAP_INSERT_FAIL:
            case (uint)GameServerErrorCode.GSERR_UIDMAP_INSERT_FAIL:
                stringKey = "ST_LOGIN_FAIL_IN";
                break;
            // Receipt-size and store-server failures from the game server, and item creation or
            // double-use failures from the item server, all show the same purchase-server error.
            case (uint)GameServerErrorCode.GSERR_APPSTORE_ERR_RECEIPT_DATA_SIZE:
            case (uint)GameServerErrorCode.GSERR_APPSTORE_ERR_SERVER:
            case (uint)ItemServerErrorCode.ICSERR_SERVER_CREATE_ITEM:
            case (uint)ItemServerErrorCode.ICSERR_SERVER_USING_ITEM:
                stringKey = "ST_ITEM_BUY_ERROR_SERVER";
                break;
            case (uint)GameServerErrorCode.GSERR_INVALID_COUPON:
                stringKey = "ST_COUPON_WRONG";
                break;
            case (uint)GameServerErrorCode.GSERR_CONFLICT_COUPON:
                stringKey = "ST_COUPON_USED";
                break;
            case (uint)GameServerErrorCode.GSERR_EXPIRATION_COUPON:
                stringKey = "ST_COUPON_EXPIRED";
                break;
            case (uint)GameServerErrorCode.GSERR_OVER_MAX_USE_COUNT_COUPON:
                stringKey = "ST_COUPON_USE_LIMIT_OVER";
                break;
            case (uint)MessageServerErrorCode.MSGERR_INVALID_EMAIL:
                stringKey = "ST_PASSWORD_FIND_ERROR_MAIL";
                break;
            case (uint)MatchMakingServerErrorCode.MATCHERR_FRIEND_NOT_READY_ROOM:
                stringKey = "ST_FRIEND_FAIL_NOT_READY";
                break;
            case (uint)MatchMakingServerErrorCode.MATCHERR_INVALID_MATCH_STATUS:
                stringKey = "ST_MATCH_OUT_FAIL";
                break;
            case (uint)MatchMakingServerErrorCode.MATCHERR_FRIEND_MAX_PLAYER_OVER:
                stringKey = "ST_ROOM_FULL";
                break;
            case (uint)MatchMakingServerErrorCode.MATCHERR_NOT_ENOUGH_GP:
                stringKey = "ST_MATCH_GP";
                break;
            // Unlisted codes keep the caller's key. Only an empty caller key reaches the generic
            // branch.
            default:
                // 기본 키가 없으면 공용 에러 문구에 코드를 붙여서 보여준다.
                if (stringKey == string.Empty)
                {
                    // For example, err 9999 with an empty key gives the ST_COMMON_ERROR text, a
                    // newline, then "(code: 9999)".
                    return CStringTable.GetString("ST_COMMON_ERROR") + "\n(code: " + err + ")";
                }
                break;
        }
        // Listed codes ignore the caller's key and always use their own.
        return CStringTable.GetString(stringKey);
    }

    // 에러 코드를 에러 이름으로 변환
    public static string ERR_to_String(uint err)
    {
        // Both bounds are inclusive, so a code equal to an enum's MAX returns the name "MAX". The
        // bands are checked from lowest to highest, and the first match wins.
        if ((uint)CommonErrorCode.ERR_MIN <= err && err <= (uint)CommonErrorCode.MAX)
        {
            return ((CommonErrorCode)err).ToString();
        }
        // A uint below 200 that missed the common band, such as 50, falls through every check to
        // "Unknown Error".
        if (MESSAGE_ERR_MIN <= err && err <= (uint)MessageServerErrorCode.MAX)
        {
            return ((MessageServerErrorCode)err).ToString();
        }
        if (ITEM_ERR_MIN <= err && err <= (uint)ItemServerErrorCode.MAX)
        {
            return ((ItemServerErrorCode)err).ToString();
        }
        if (GAME_ERR_MIN <= err && err <= (uint)GameServerErrorCode.MAX)
        {
            return ((GameServerErrorCode)err).ToString();
        }
        if (MATCH_ERR_MIN <= err && err <= (uint)MatchMakingServerErrorCode.MAX)
        {
            return ((MatchMakingServerErrorCode)err).ToString();
        }
        // Gaps between bands, such as 12..199 or 1053..2999, end up here with the raw number
        // appended.
        return "Unknown Error\n(code " + err + ")";
    }

    // 커맨드 번호를 커맨드 이름으로 변환
    public static string CMD_to_String(ushort cmd)
    {
        // The int members are compared against a ushort. The ushort widens, so all of these bands
        // (up to 9059) fit.
        if (COMMON_MIN <= cmd && cmd <= (int)CommonCommand.COMMON_COMMAND_MAX)
        {
            return ((CommonCommand)cmd).ToString();
        }
        // Bands are tested in this order: message 2000, matchmaking 7000, game 3000, then the 9000
        // DLL band. The bands do not overlap, so the order does not change the result.
        if ((int)MessageServerCommand.MSG_COMMAND_MIN <= cmd && cmd <= (int)MessageServerCommand.MSG_COMMAND_MAX)
        {
            return ((MessageServerCommand)cmd).ToString();
        }
        if ((int)MatchMakingServerCommand.MATCH_COMMAND_MIN <= cmd && cmd <= (int)MatchMakingServerCommand.MATCH_COMMAND_MAX)
        {
            return ((MatchMakingServerCommand)cmd).ToString();
        }
        if ((int)GameServerCommand.GS_COMMAND_MIN <= cmd && cmd <= (int)GameServerCommand.GS_COMMAND_MAX)
        {
            return ((GameServerCommand)cmd).ToString();
        }
        // DLLCallBackCommand has gaps, for example 9001..9010. Enum.ToString on an undefined value
        // inside the band returns just the number as text.
        if ((int)DLLCallBackCommand.DLL_GS_COMMAND_MIN <= cmd && cmd <= (int)DLLCallBackCommand.DLL_GS_MAX)
        {
            return ((DLLCallBackCommand)cmd).ToString();
        }
        // Any number outside every band, such as 0 or 5000, returns this text with the code.
        return "Unknown Comman\n(code " + cmd + ")";
    }

    // 버전 체크를 하지 않는 커맨드
    public static bool IsNonVersionCommand(ushort cmd)
    {
        // Only these two commands return true. Every other value, including unknown ones, returns
        // false.
        switch (cmd)
        {
            case (ushort)CommonCommand.HEART_BEAT:
            case (ushort)MessageServerCommand.MSG_OFFLINE_CONTENTS_INFO_NOTIFY:
                return true;
            default:
                return false;
        }
    }

    //
    // 커맨드 정의 영역...
    //

    public enum CommonCommand : int
    {
        /// <summary>
        /// The MIN and MAX members are band markers, not commands. The helpers above use them as
        /// inclusive bounds, so a new command placed above MAX is reported as unknown unless MAX is
        /// raised too.
        /// </summary>
        COMMON_COMMAND_MIN = 100,

        // ping을 위한 커맨드 페어
        HEART_BEAT = 101,

        // 서버 초기화 완료
        SERVER_INIT_OK = 102,

        // 클라이언트에게 서버 공개키 전송
        LP_CRYPTPUBKEY = 103,

        // 클라이언트의 임시키 전송 클라이언트 에서 사용
        LP_CRYPTSESSIONKEY = 104,

        // 연결 첫 패킷
        SESSION_KEY_REQUEST = 105,
        SESSION_KEY_OK = 106,

        // 서버 메시지를 사용해 클라이언트에 메시지 알리기...
        SYSTEM_MESSAGE = 107,
        SYSTEM_MESSAGE_FAIL = 108,

        // 패킷 에러 발생 처리
        PACKET_ERROR = 109,

        // 서버 상태 보고
        SERVER_STATUS_INFO = 110,

        /// <summary>
        /// Every real common command must stay between 101 and 110 to be named by CMD_to_String.
        /// </summary>
        COMMON_COMMAND_MAX = 111,
    }

    //
    // 공용 에러 코드
    //
    public enum CommonErrorCode : int
    {
        /// <summary>
        /// ERR_MIN doubles as the lower bound in ERR_to_String. A code of 0 is outside every error
        /// band.
        /// </summary>
        ERR_MIN = 1,
        DB_ERROR = 2,
        INVALID_VALUE = 3,
        INVALID_PACKET_SIZE = 4,
        INVALID_COMMAND = 5,
        INVALID_SEQUENCENUM = 6,
        NOT_IN_ROOM = 7,
        UID_NOT_FOUND = 8,
        LOGIN_NOT_COMPLETE = 9,
        CRYPTAPI_ENCRYPT_ERROR = 10,
        /// <summary>
        /// Raise MAX whenever a code is appended; ERR_to_String treats it as the inclusive upper
        /// bound.
        /// </summary>
        MAX = 11,
    }

    // 클라이언트가 서버에 요청할 수 있는 모든 종류의 명령...
    // 서버는 응답에 OK와 FAIL을 붙인다. 단, OK 패킷이 없는 경우도 있다.
    public enum MessageServerCommand : int
    {
        /// <summary>
        /// These numbers are shared with the servers. Renumbering or reordering members changes
        /// what goes on the wire.
        /// </summary>
        MSG_COMMAND_MIN = 2000,

        // 닉네임 중복체크
        MSG_CHECK_NICKNAME_REQUEST = 2001,
        MSG_CHECK_NICKNAME_OK = 2002,
        MSG_CHECK_NICKNAME_FAIL = 2003,

        // 닉네임 생성 - 게스트
        MSG_CREATE_NICKNAME_REQUEST = 2004,
        MSG_CREATE_NICKNAME_OK = 2005,
        MSG_CREATE_NICKNAME_FAIL = 2006,

        // 게임계정 생성
        MSG_CREATE_ACCOUNT_REQUEST = 2007,
        MSG_CREATE_ACCOUNT_OK = 2008,
        MSG_CREATE_ACCOUNT_FAIL = 2009,

        // 게임계정 삭제
        MSG_DELETE_ACCOUNT_REQUEST = 2010,
        MSG_DELETE_ACCOUNT_OK = 2011,
        MSG_DELETE_ACCOUNT_FAIL = 2012,

        // 계정 중복체크
        MSG_CHECK_ACCOUNT_REQUEST = 2013,
        MSG_CHECK_ACCOUNT_OK = 2014,
        MSG_CHECK_ACCOUNT_FAIL = 2015,

        // 로그인
        MSG_LOGIN_REQUEST = 2016,
        MSG_LOGIN_OK = 2017,
        MSG_LOGIN_FAIL = 2018,

        // 로그아웃
        MSG_LOGOUT_REQUEST = 2019,

        // 서버 정보 
        MSG_SERVERINFO_REQUEST = 2020,
        MSG_SERVERINFO_OK = 2021,
        MSG_SERVERINFO_FAIL = 2022,

        //game 정보 
        MSG_GAMELIST_REQUEST = 2023,
        MSG_GAMELIST_OK = 2024,
        MSG_GAMELIST_FAIL = 2025,

        // 로그인 시 보고하는 패킷
        MSG_MS_CLIENT_JOIN_NOTIFY = 2026,
        MSG_MS_CLIENT_JOIN_OK = 2027,
        MSG_MS_CLIENT_JOIN_FAIL = 2028,

        // 유저 로그아웃
        MSG_MS_CLIENT_LOGOUT_NOTIFY = 2029,
        MSG_MS_CLIENT_LOGOUT_OK = 2030,
        MSG_MS_CLIENT_LOGOUT_FAIL = 2031,

        // get channel list
        CHANNEL_LIST_REQUEST = 2032,
        CHANNEL_LIST_REPLY = 2033,
        CHANNEL_LIST_FAIL = 2034,

        // 유저 위치 등록 
        MSG_SET_POSITION_REQUEST = 2035,
        MSG_SET_POSITION_OK = 2036,
        MSG_SET_POSITION_FAIL = 2037,

        // 유저 환경변수 등록
        MSG_SET_ENV_REQUEST = 2038,
        MSG_SET_ENV_OK = 2039,
        MSG_SET_ENV_FAIL = 2040,

        // 유저정보 가져오기 
        MSG_GET_USERINFO_REQUEST = 2041,
        MSG_GET_USERINFO_OK = 2042,
        MSG_GET_USERINFO_FAIL = 2043,

        // MS <-> MSG
        MSG_MS_GET_USERINFO_REQUEST = 2044,
        MSG_MS_GET_USERINFO_OK = 2045,
        MSG_MS_GET_USERINFO_FAIL = 2046,

        // 재접속 판단
        MSG_IS_DISCONNECTED_REQUEST = 2047,
        MSG_IS_DISCONNECTED_OK = 2048,
        MSG_IS_DISCONNECTED_FAIL = 2049,

        // MS <-> MSG
        MSG_MS_IS_DISCONNECTED_REQUEST = 2050,
        MSG_MS_IS_DISCONNECTED_OK = 2051,
        MSG_MS_IS_DISCONNECTED__FAIL = 2052,

        // 접속된 서버의 IP 주소 타입 알아오기(IPv6 지원 여부)
        MSG_GET_NET_TYPE_REQUEST = 2053,
        MSG_GET_NET_TYPE_OK = 2054,
        MSG_GET_NET_TYPE_FAIL = 2055,

        // 실시간 동시동접 정보 조회
        MSG_GET_CONCURRENT_INFO_REQUEST = 2056,
        MSG_GET_CONCURRENT_INFO_OK = 2057,
        // 실시간 같은 채널 그룹의 유저 수 조회
        MSG_GET_CHANNEL_GROUP_USER_NUM_REQUEST = 2058,
        MSG_GET_CHANNEL_GROUP_USER_NUM_OK = 2059,
        MSG_GET_CHANNEL_GROUP_USER_NUM_FAIL = 2060,

        // 체크 리플레이
        MSG_CHECK_REPLAY_DATA_EXIST_REQUEST = 2061,
        /// <summary>
        /// Here FAIL (2062) comes before OK (2063), unlike most triples. Handlers must match the
        /// numbers, not the usual REQUEST/OK/FAIL order.
        /// </summary>
        MSG_CHECK_REPLAY_DATA_EXIST_FAIL = 2062,
        MSG_CHECK_REPLAY_DATA_EXIST_OK = 2063,

        // 리플레이 추가
        MSG_OTHER_USER_REPLAY_ADD_REQUEST = 2064,
        MSG_OTHER_USER_REPLAY_ADD_OK = 2065,
        MSG_OTHER_USER_REPLAY_ADD_FAIL = 2066,

        // 리플레이 목록 검색
        MSG_GET_REPLAY_INFO_LIST_REQUEST = 2067,
        MSG_GET_REPLAY_INFO_LIST_OK = 2068,
        MSG_GET_REPLAY_INFO_LIST_FAIL = 2069,

        // 리플레이 삭제
        MSG_DELETE_REPLAY_REQUEST = 2070,
        MSG_DELETE_REPLAY_OK = 2071,
        MSG_DELETE_REPLAY_FAIL = 2072,

        // 리플레이 데이타 내려 받기
        MSG_GET_REPLAY_DATA_REQUEST = 2073,
        MSG_GET_REPLAY_DATA_OK = 2074,
        MSG_GET_REPLAY_DATA_FAIL = 2075,

        // 리플레이 코멘트 바꾸기
        MSG_CHANGE_REPLAY_INFO_COMMENT_REQUEST = 2076,
        MSG_CHANGE_REPLAY_INFO_COMMENT_OK = 2077,
        MSG_CHANGE_REPLAY_INFO_COMMENT_FAIL = 2078,

        // 닉네임 등록 시 게임으로 보고하는 패킷
        MSG_TO_GAME_NICK_NAME_CREATE_NOTIFY = 2079,

        // 마이페이지 정보 가져오기
        MSG_GET_USER_PHOTO_INFO_REQUEST = 2080,
        MSG_GET_USER_PHOTO_INFO_OK = 2081,
        /// <summary>
        /// A get request can be answered by either of two OK commands, 2081 or 2082, besides FAIL.
        /// </summary>
        MSG_GET_USER_DEFAULT_PHOTO_INFO_OK = 2082,
        MSG_GET_USER_PHOTO_INFO_FAIL = 2083,

        // 마이페이지 정보 설정
        MSG_SET_USER_PHOTO_INFO_REQUEST = 2084,
        MSG_SET_USER_PHOTO_INFO_OK = 2085,
        MSG_SET_USER_PHOTO_INFO_FAIL = 2086,

        // 마이페이지 기본 사진 index 업데이트
        MSG_UPDATE_USER_DEFAULT_PHOTO_REQUEST = 2087,
        MSG_UPDATE_USER_DEFAULT_PHOTO_OK = 2088,
        MSG_UPDATE_USER_DEFAULT_PHOTO_FAIL = 2089,

        // 마이페이지 국가 업데이트
        MSG_UPDATE_USER_COUNTRY_REQUEST = 2090,
        MSG_UPDATE_USER_COUNTRY_OK = 2091,
        MSG_UPDATE_USER_COUNTRY_FAIL = 2092,

        MSG_CHANGE_NICKNAME_REQUEST = 2093,
        MSG_CHANGE_NICKNAME_OK = 2094,
        MSG_CHANGE_NICKNAME_FAIL = 2095,

        // 비밀 번호 변경 
        MSG_CHANGE_PASSWORD_REQUEST = 2096,
        MSG_CHANGE_PASSWORD_OK = 2097,
        MSG_CHANGE_PASSWORD_FAIL = 2098,

        // 국가 정보 변경 통보
        MSG_TO_GAME_UPDATE_COUNTRY_NOTIFY = 2099,

        // 닉네임 변경 시 게임으로 보고하는 패킷
        MSG_TO_GAME_NICK_NAME_CHANGE_NOTIFY = 2100,

        // 이메일 등록 요청
        MSG_UPDATE_EMAIL_REQUEST = 2101,
        MSG_UPDATE_EMAIL_OK = 2102,
        MSG_UPDATE_EMAIL_FAIL = 2103,

        // SNS 관련 메시지
        // 트위터 계정 확인
        MSG_VERIFY_TWITTER_ACCOUNT_REQUEST = 2104,
        MSG_VERIFY_TWITTER_ACCOUNT_OK = 2105,
        MSG_VERIFY_TWITTER_ACCOUNT_FAIL = 2106,

        // 페이스북 계정 확인
        MSG_VERIFY_FACEBOOK_ACCOUNT_REQUEST = 2107,
        MSG_VERIFY_FACEBOOK_ACCOUNT_OK = 2108,
        MSG_VERIFY_FACEBOOK_ACCOUNT_FAIL = 2109,

        // SNS 연동 게임 계정 생성
        MSG_CREATE_SNS_GAME_ACCOUNT_REQUEST = 2110,
        MSG_CREATE_SNS_GAME_ACCOUNT_OK = 2111,
        MSG_CREATE_SNS_GAME_ACCOUNT_FAIL = 2112,

        // 버전 체크
        MSG_VERSION_CHECK_REQUEST = 2113,
        MSG_VERSION_CHECK_OK = 2114,
        MSG_VERSION_CHECK_FAIL = 2115,

        // GP 차감
        MSG_TO_GAME_SUB_GP_REQUEST = 2116,
        MSG_TO_GAME_SUB_GP_OK = 2117,
        MSG_TO_GAME_SUB_GP_FAIL = 2118,

        // GP 추가
        MSG_TO_GAME_ADD_GP_REQUEST = 2119,
        MSG_TO_GAME_ADD_GP_OK = 2120,
        MSG_TO_GAME_ADD_GP_FAIL = 2121,

        // 로그인 시 다른 디바이스에 로긴으로 로긴 종료
        MSG_DOUBLE_LOGIN_NOTIFY = 2122,

        // GS쪽에 유저 로그아웃
        MSG_TO_GAME_USER_LOGOUT_NOTIFY = 2123,

        // 이메일유효성 체크
        MSG_CHECK_USER_ACCOUNT_EMAIL_REQUEST = 2124,
        MSG_CHECK_USER_ACCOUNT_EMAIL_OK = 2125,
        MSG_CHECK_USER_ACCOUNT_EMAIL_FAIL = 2126,

        // 비밀번호 변경
        MSG_CHANGE_USER_PW_BY_EMAIL_REQUEST = 2127,
        MSG_CHANGE_USER_PW_BY_EMAIL_OK = 2128,
        MSG_CHANGE_USER_PW_BY_EMAIL_FAIL = 2129,

        // 관리자 로그아웃 시 라우팅 노티
        MSG_ADMIN_KICK_NOTIFY = 2130,

        // 실시간 과거 동시 동접 정보 조회
        MSG_GET_CONCURRENT_INFO_HISTORY_REQUEST = 2131,
        MSG_GET_CONCURRENT_INFO_HISTORY_OK = 2132,
        MSG_GET_CONCURRENT_INFO_HISTORY_FAIL = 2133,

        // 게임계정 삭제 시 게임으로 보고하는 패킷
        MSG_TO_GAME_DELETE_ACCOUNT_NOTIFY = 2134,

        /// <summary>
        /// This notify is one of the two commands that IsNonVersionCommand exempts from the version
        /// check.
        /// </summary>
        MSG_OFFLINE_CONTENTS_INFO_NOTIFY = 2135,

        // 해당 ping 테스트용
        MSG_PING_TEST = 2136,

        // 디바이스 정보 업데이트
        MSG_DEVICE_INFO_UPDATE_REQUEST = 2137,

        // 게임으로 마이페이지 정보 업데이트
        MSG_TO_GAME_USER_DEFAULT_PHOTO_UPDATE_NOTIFY = 2138,

        // Android Registration Id 정보 업데이트
        MSG_ANDROID_REGISTRATION_ID_UPDATE_REQUEST = 2139,

        MSG_DISCONNECTED_SOCKET_INFO_NOTIFY = 2140,

        /// <summary>
        /// The message band ends at 2140. A new command must take 2141 and push this marker up.
        /// </summary>
        MSG_COMMAND_MAX = 2141,
    }

    // 게임 서버에서 사용하는 커맨드 
    public enum GameServerCommand : int
    {
        // 명령 값의 시작 
        GS_COMMAND_MIN = 3000,

        // 게임 서버 로그인 
        GS_LOGIN_REQUEST = 3001,
        GS_LOGIN_OK = 3002,
        GS_LOGIN_FAIL = 3003,

        // 채팅 채널 
        // 채널은 유저나 방이 존재하지 않으면 자동으로 없어진다.
        // 채널들을 묶은것이 채널 그룹이며 채널그룹 내의 채널만 이동이 자유롭다.
        // 채팅 채널에 들어간 상태에서만 메시지를 전송할 수 있다. 
        // 클라이언트 쪽에서 채팅 채널 체크 처리.
        // 채널에 들어가면 채널 안의 유저 들어옴, 나감 정보는 수신할 수 있다.
        GS_JOIN_CHANNEL_REQUEST = 3004,
        GS_JOIN_CHANNEL_OK = 3005,
        GS_JOIN_CHANNEL_FAIL = 3006,
        GS_JOIN_CHANNEL_NOTIFY = 3007, // 같은 채널 유저들에게, 

        GS_EXIT_CHANNEL_REQUEST = 3008,
        GS_EXIT_CHANNEL_OK = 3009,
        GS_EXIT_CHANNEL_FAIL = 3010,
        GS_EXIT_CHANNEL_NOTIFY = 3011, // 같은 채널 유저들에게.

        // 메시지 전송/수신 
        GS_CHAT_MSG_REQUEST = 3012,
        GS_CHAT_MSG_FAIL = 3013,
        GS_CHAT_MSG_NOTIFY = 3014, // 같은 채널 유저들에게. GS->GS->GC 이동 메시지 

        //방 목록 요청 
        // 현재 들어가 있는 채널의 서버내 방 목록을 전송한다.
        // 채널은 변경시 별도의 코드가 필요없으며 현재의 채널그룹+채널 정보가 페이로드에 자동으로 붙는다.
        // (클라이언트 처리)
        GS_ROOM_LIST_REQUEST = 3015,
        GS_ROOM_LIST_OK = 3016,
        GS_ROOM_LIST_FAIL = 3017,

        // 방안의 유저목록 요청
        GS_ROOM_PLAYERLIST_REQUEST = 3018,
        GS_ROOM_PLAYERLIST_OK = 3019,
        GS_ROOM_PLAYERLIST_FAIL = 3020,


        // 방 입장 
        // 이미 룸에 들어간 상태라면 게임 DLL에 퇴장 요청을 보내며 기존 룸에서 퇴장하게 된다.
        // 패스워드 처리도 클라이언트에서 처리한다. pass=미입력 이 아니라 pass에 값을 넣는 방식.
        GS_JOIN_ROOM_REQUEST = 3021,
        GS_JOIN_ROOM_OK = 3022,
        GS_JOIN_ROOM_FAIL = 3023,
        GS_JOIN_ROOM_NOTIFY = 3024, // 같은 채널 유저들에게 전송.
        GS_JOIN_ROOM_NOTIFY_WITH_SCORE = 3025,

        // 방 퇴장
        GS_EXIT_ROOM_REQUEST = 3026,
        GS_EXIT_ROOM_OK = 3027,
        GS_EXIT_ROOM_FAIL = 3028,
        GS_EXIT_ROOM_NOTIFY = 3029, // 같은 채널 유저들에게 전송 

        // 유저 강제 퇴장
        GS_KICK_USER_FROM_ROOM_REQUEST = 3030,
        GS_KICK_USER_FROM_ROOM_OK = 3031,
        GS_KICK_USER_FROM_ROOM_FAIL = 3032,
        GS_KICK_USER_FROM_ROOM_NOTIFY = 3033, // 같은 채널 유저들에게 전송 

        // 방 설정 변경 이 명령으로는 유저 설정(pass, minlv, maxlv, standing)만 변경 가능하다.
        // max 유저나 방제 등은 gamedll로 변경하여야한다.
        GS_MODIFY_ROOM_REQUEST = 3034,
        GS_MODIFY_ROOM_OK = 3035,
        GS_MODIFY_ROOM_FAIL = 3036,
        GS_MODIFY_ROOM_NOTIFY = 3037,   //같은 채널 유저들에게 전송

        // 이 명령은 보낼 때 payload의 앞에 이 명령이 라우팅되어야할 gamecode가 붙어있어야한다.
        // 전달 -> GS->MS->GS. GS에서 DLL 요청만 처리함.
        // 이 명령을 보낸 유저가 채널에 존재하지 않아도 처리한다.
        GS_GAME_DLL_REQUEST = 3038,
        GS_GAME_DLL_OK = 3039,
        GS_GAME_DLL_FAIL = 3040,

        // 방요 브로드캐스트 용도.
        // 대기방 -> 대기방일 유저들 또는 인룸 유저들에게.
        GS_GAME_DLL_BROADCAST_REQUEST = 3041,
        GS_GAME_DLL_BROADCAST_OK = 3042,
        GS_GAME_DLL_BROADCAST_FAIL = 3043,

        // 방에 있는 게임 디엘엘에 웨이크업 콜백을 출력시키는 커맨드 
        GS_GAME_DLL_WAKEUP_REQUEST = 3044,
        GS_GAME_DLL_WAKEUP_FAIL = 3045,

        // 서버 전환 전용 커맨드
        // 채널 체크 전용 커맨드. 5000 ok는 dalrafen_join_ok
        GS_DLL_JOIN_CHANNEL_CHECK_REQUEST = 3046,

        // 로그인 노티  MSG -> GS
        GS_DLL_CLIENT_LOGIN_NOTIFY = 3047,

        // 로그 아웃 노티 MSG -> GS 
        GS_DLL_CLIENT_LOGOUT_NOTIFY = 3048,

        // 강제 퇴장을 위한 체크
        GS_DLL_KICK_USER_FROM_ROOM_CHECK_REQUEST = 3049,

        // 현재 접속한 서버 정보 
        GS_MS_SERVERINFO_REQUEST = 3050,
        GS_MS_SERVERINFO_OK = 3051,
        GS_MS_SERVERINFO_FAIL = 3052,

        // 게임 정보 요청
        GS_MS_GAMEINFO_REQUEST = 3053,
        GS_MS_GAMEINFO_OK = 3054,
        GS_MS_GAMEINFO_FAIL = 3055,

        // 계정 인증
        GS_MSG_CERTIFY_REQUEST = 3056,
        GS_MSG_CERTIFY_OK = 3057, // 닉네임 획득
        GS_MSG_CERTIFY_FAIL = 3058, // 연결종료

        // 로그인 시 보고하는 패킷 
        GS_MS_CLIENT_JOIN_NOTIFY = 3059,
        GS_MS_CLIENT_JOIN_OK = 3060,
        GS_MS_CLIENT_JOIN_FAIL = 3061,

        // 유저 로그아웃
        GS_MS_CLIENT_LOGOUT_NOTIFY = 3062,
        GS_MS_CLIENT_LOGOUT_OK = 3063,
        GS_MS_CLIENT_LOGOUT_FAIL = 3064,


        /* IC command */

        // 아이템 리스트 요청 (아이템 UID -> 아이템 리스트)
        GS_ITEM_LIST_REQUEST = 3065,
        GS_ITEM_LIST_OK = 3066,
        GS_ITEM_LIST_FAIL = 3067,

        // 아이템 사용하기 (아이템 시퀀스 -> 아이템 리스트)
        GS_ITEM_START_REQUEST = 3068,
        GS_ITEM_START_OK = 3069,
        GS_ITEM_START_FAIL = 3070,

        // 아이템 카운트 차감하기 (아이템 시퀀스, 수량 -> 아이템 리스트)
        GS_ITEM_REDUCE_COUNT_REQUEST = 3071,
        GS_ITEM_REDUCE_COUNT_OK = 3072,
        GS_ITEM_REDUCE_COUNT_FAIL = 3073,

        // 아이템 차감 + 사용 (아이템 시퀀스, 수량 -> 아이템 리스트)
        GS_ITEM_REDUCE_AND_START_REQUEST = 3074,
        GS_ITEM_REDUCE_AND_START_OK = 3075,
        GS_ITEM_REDUCE_AND_START_FAIL = 3076,

        // 기간 만료 아이템 리스트 요청 (아이템 UID -> 만료 아이템 리스트)
        GS_GET_EXPIRED_ITEM_LIST_REQUEST = 3077,
        GS_GET_EXPIRED_ITEM_LIST_OK = 3078,
        GS_GET_EXPIRED_ITEM_LIST_FAIL = 3079,

        // 기간 만료 아이템 확인 결과 전송 (아이템 UID, 만료 아이템 시퀀스 리스트 -> 아이템 리스트)
        GS_EXPIRED_ITEM_CONFIRM_REQUEST = 3080,
        GS_EXPIRED_ITEM_CONFIRM_OK = 3081,
        GS_EXPIRED_ITEM_CONFIRM_FAIL = 3082,



        /* IC DLL between command */
        // DLL과 내부 통신(룸정보의 UID와 DLL에서 넘어오는 GP는 신뢰 가능) 
        // DLLServerInfo에DB서버 번호를 세팅   

        // 아이템 사용하기 (IC->DLL)
        GS_DLL_ITEM_START_REQUEST = 3083,

        // 아이템 카운트 차감하기 (IC->DLL)
        GS_DLL_ITEM_REDUCE_COUNT_REQUEST = 3084,

        // 아이템 차감 + 사용 (IC->DLL)
        GS_DLL_ITEM_REDUCE_AND_START_REQUEST = 3085,


        /* GM Command */

        // GM에서 유저 강제 로그아웃
        GS_GM_KICK_USER_REQUEST = 3086,
        // GM에서 룸 강제 삭제
        GS_GM_DESTROY_ROOM_REQUEST = 3087,

        // 현재 선택된 채널그룹 내에 있는 유저 수 알아오기
        GS_GM_GET_CURRENT_CHANNELGROUP_USERNUM_REQUEST = 3088,
        GS_GM_GET_CURRENT_CHANNELGROUP_USERNUM_OK = 3089,
        GS_GM_GET_CURRENT_CHANNELGROUP_USERNUM_FAIL = 3090,

        //GS -> MSG : 실시간 동시 동접 유지 하기 위해 사용
        GS_TO_MSG_CHANNEL_GROUP_USER_NUM_NOTIFY = 3091,
        // 브라우저에서 웹소켓이 끊어질 때는 모두 비정상 로그아웃 처리.
        GS_MS_CLIENT_ABNORMAL_LOGOUT_NOTIFY = 3092,

        // GM에서 룸 정보 조회, GS -> MS -> DLL
        GS_DLL_ADMIN_GET_ROOM_INFO_REQUEST = 3093,

        // (관리자 메시지를) 룸으로 보냄, 추가시 GS_COMMAND_MAX 값도 같이 증가시켜 주어야 함,
        GS_ADMIN_SYSTEM_ROOM_MESSAGE = 3094,

        // 로비에서 게임 DLL 요청
        GS_LOBBY_USER_DLL_REQUEST = 3095,
        GS_LOBBY_USER_DLL_OK = 3096,
        GS_LOBBY_USER_DLL_FAIL = 3097,

        // 비정상 접속 끊김 처리 정보 저장
        GS_MS_ADD_DISCONNECTED_USER_REQUEST = 3098,
        // 비정상 접속 끊김 처리 정보 저장
        GS_MS_DELETE_DISCONNECTED_USER_REQUEST = 3099,

        // 베이스 점수 확대버전 요청
        GS_GET_BASESCORE_EX_REQUEST = 3100,
        GS_GET_BASESCORE_EX_OK = 3101,
        GS_GET_BASESCORE_EX_FAIL = 3102,

        // 게임중인 유저 리스트 요청
        GS_GET_PLAYING_USER_LIST_REQUEST = 3103,
        GS_GET_PLAYING_USER_LIST_OK = 3104,
        GS_GET_PLAYING_USER_LIST_FAIL = 3105,

        // 관리자용 룸정보 조회
        // GS -> DLL -> GS
        GS_GET_ROOM_INFO_REQUEST = 3106,
        GS_GET_ROOM_INFO_OK = 3107,
        GS_GET_ROOM_INFO_FAIL = 3108,

        // DLL 내부 마작 게임중인 유저 카운팅 용
        GS_DLL_MAHJONG_PLAYING_USER_COUNT_REQUEST = 3109,

        // DLL 내부에서 Exp 추가
        GS_DLL_CHANGE_EXP_REQUEST = 3110,
        GS_DLL_CHANGE_EXP_OK = 3111,
        GS_DLL_CHANGE_EXP_FAIL = 3112,

        // DLL 내부에서 Level 추가
        GS_DLL_CHANGE_LEVEL_REQUEST = 3113,
        GS_DLL_CHANGE_LEVEL_OK = 3114,
        GS_DLL_CHANGE_LEVEL_FAIL = 3115,

        // DLL 내부에서 Record 추가
        GS_DLL_CHANGE_RECORD_REQUEST = 3116,
        GS_DLL_CHANGE_RECORD_OK = 3117,
        GS_DLL_CHANGE_RECORD_FAIL = 3118,

        // 유저 히스토리 마작만
        GS_DLL_GET_USER_HISTORY_MAHJONG_REQUEST = 3119,

        // 유저 히스토리 마작 전체
        GS_DLL_GET_USER_TOTAL_HISTORY_MAHJONG_REQUEST = 3120,

        // 서버 타임 요청
        GS_GET_SERVER_TIME_REQUEST = 3121,
        GS_GET_SERVER_TIME_OK = 3122,
        GS_GET_SERVER_TIME_FAIL = 3123,

        // DLL 내부에서 조회시 User Base Info
        GS_DLL_GET_USER_BASE_INFO_REQUEST = 3124,
        GS_DLL_GET_USER_BASE_INFO_OK = 3125,
        GS_DLL_GET_USER_BASE_INFO_FAIL = 3126,

        // 닉네임으로 UID 조회
        GS_GET_UID_BY_NICK_REQUEST = 3127,
        GS_GET_UID_BY_NICK_OK = 3128,
        GS_GET_UID_BY_NICK_FAIL = 3129,

        // 로비 입장 체크 command
        GS_ENTRANCE_LOBBY_CHECK_REQUEST = 3130,
        GS_ENTRANCE_LOBBY_CHECK_OK = 3131,
        GS_ENTRANCE_LOBBY_CHECK_FAIL = 3132,

        // 타이틀 장착
        GS_SET_EQUIPED_TITLE_REQUEST = 3133,
        GS_SET_EQUIPED_TITLE_OK = 3134,
        GS_SET_EQUIPED_TITLE_FAIL = 3135,

        // 타이틀 정보 조회
        GS_GET_TITLE_INFO_REQUEST = 3136,
        GS_GET_TITLE_INFO_OK = 3137,
        GS_GET_TITLE_INFO_FAIL = 3138,

        // 운영툴에서 GP 추가
        GS_ADMIN_ADD_GP_REQUEST = 3139,
        GS_ADMIN_ADD_GP_OK = 3140,
        GS_ADMIN_ADD_GP_FAIL = 3141,

        // 운영툴에서 모든 점수 지워주기
        GS_ADMIN_CLEAR_ALL_SCORE_REQUEST = 3142,
        GS_ADMIN_CLEAR_ALL_SCORE_OK = 3143,
        GS_ADMIN_CLEAR_ALL_SCORE_FAIL = 3144,

        // 운영툴에서 선택한 타이틀을 제거
        GS_ADMIN_CLEAR_TITLE_REQUEST = 3145,
        GS_ADMIN_CLEAR_TITLE_OK = 3146,
        GS_ADMIN_CLEAR_TITLE_FAIL = 3147,

        // 운영툴에서 모든 타이틀 설정하기
        GS_ADMIN_SET_ALL_TITLE_REQUEST = 3148,
        GS_ADMIN_SET_ALL_TITLE_OK = 3149,
        GS_ADMIN_SET_ALL_TITLE_FAIL = 3150,

        // Apple receipt 검증
        GS_VERIFY_RECEIPT_REQUEST = 3151,
        GS_VERIFY_RECEIPT_OK = 3152,
        GS_VERIFY_RECEIPT_FAIL = 3153,

        // MSG 에서 운영툴의 닉네임 변경 요청
        GS_CHANGE_NICKNAME_REQUEST = 3154,
        GS_CHANGE_NICKNAME_OK = 3155,
        GS_CHANGE_NICKNAME_FAIL = 3156,

        // 베이스 점수 확대버전 변경
        GS_ADMIN_SET_BASESCORE_EX_REQUEST = 3157,
        GS_ADMIN_SET_BASESCORE_EX_OK = 3158,
        GS_ADMIN_SET_BASESCORE_EX_FAIL = 3159,

        GS_ADMIN_CHANGE_SPLAY_CHANCE_REQUEST = 3160,
        GS_ADMIN_CHANGE_SPLAY_CHANCE_OK = 3161,
        GS_ADMIN_CHANGE_SPLAY_CHANCE_FAIL = 3162,

        // 매치 실패 전달
        GS_MATCH_FAIL_NOTIFY = 3163,

        // 프리미엄 아이템 만료
        GS_EXPIRATION_PREMIUM_ITEM_CONFIRM_REQUEST = 3164,

        //비정상 종료 패널티
        GS_ABNORMAL_PANELTY_CONFIRM_REQUEST = 3165,

        //SNS 포스팅 확인
        GS_SNS_POSTING_CONFIRM_REQUEST = 3166,

        //MSG에서 유저 로그아웃을 알림
        GS_TO_MSG_USER_LOGOUT_NOTIFY = 3167,

        //MSG에서 유저 닉네임 업데이트시 알림 ( GS에 캐시 되어있는 유저 닉네임 변경 없데이트 용도)
        GS_TO_MSG_NICK_NAME_UPDATE_NOTIFY = 3168,

        // 쿠폰 인증
        GS_VERIFY_COUPON_REQUEST = 3169,
        GS_VERIFY_COUPON_OK = 3170,
        GS_VERIFY_COUPON_FAIL = 3171,

        // GP 소모 이벤트 완료
        GS_GP_EVENT_COMPLETE_REQUEST = 3172,
        GS_GP_EVENT_COMPLETE_OK = 3173,
        GS_GP_EVENT_COMPLETE_FAIL = 3174,

        // G마켓 인증
        GS_VERIFY_GMARKET_RECEIPT_REQUEST = 3175,
        GS_VERIFY_GMARKET_RECEIPT_OK = 3176,
        GS_VERIFY_GMARKET_RECEIPT_FAIL = 3177,

        // G마켓 결제시 sign 체크
        GS_VERIFY_GMARKET_SIGNATURE_REQUEST = 3178,
        GS_VERIFY_GMARKET_SIGNATURE_OK = 3179,
        GS_VERIFY_GMARKET_SIGNATURE_FAIL = 3180,

        GS_GET_GAME_ITEM_LIST_REQUEST = 3181,
        GS_GET_GAME_ITEM_LIST_OK = 3182,
        GS_GET_GAME_ITEM_LIST_FAIL = 3183,

        // 리매치 게임 정보 전달
        GS_REMATCH_GAME_INFO_NOTIFY = 3184,

        GS_OFFLINE_CONTENTS_REWARD_TITLE_REQUEST = 3185,        // 클라이언트 >> 서버

        GS_NEW_TITLE_NOTIFY = 3186,        // 운영툴 >> Broadcast 타이틀 지급 노티

        /// <summary>
        /// The game band ends at 3186. A command added past it needs this marker raised, or
        /// CMD_to_String will not name it.
        /// </summary>
        GS_COMMAND_MAX = 3187 // 명령의 끝을 나타냄.
    }


    public enum MatchMakingServerCommand : int
    {
        // 매치메이킹 서버 커맨드 시작
        MATCH_COMMAND_MIN = 7000,

        // 매칭 서버에게 요청 후 플레이중인 플레이어 유효성 체크
        MATCH_TO_GS_GET_PLAYING_USER_COUNT_REQUEST = 7001,
        MATCH_TO_GS_GET_PLAYING_USER_COUNT_OK = 7002,
        MATCH_TO_GS_GET_PLAYING_USER_COUNT_FAIL = 7003,

        // 유저 매치메이킹 가입
        MATCH_MAKING_JOIN_REQUEST = 7004,
        MATCH_MAKING_JOIN_OK = 7005,
        MATCH_MAKING_JOIN_FAIL = 7006,
        /// <summary>
        /// The 7000 band sits above the game band, which ends at 3187.
        /// </summary>
        MATCH_MAKING_PROCESSING_NOTIFY = 7007,		// 매치메이킹 유저 리스트에 유효성 체크가 완료되어진 대상들만 남아있는 상태. 일정 시간동안 방장 밴, 방에 들어가기, 파라미터 수정등의 응답을 받지 못하면 실패로 간주한다.

        // 유저 매치메이킹 가입 취소
        MATCH_MAKING_CANCEL_REQUEST = 7008,
        MATCH_MAKING_CANCEL_OK = 7009,
        MATCH_MAKING_CANCEL_FAIL = 7010,
        MATCH_MAKING_CANCEL_NOTIFY = 7011,

        // 방장 에게 유저 강제 탈퇴 시킴
        MATCH_MAKING_KICK_REQUEST = 7012,
        MATCH_MAKING_KICK_OK = 7013,
        MATCH_MAKING_KICK_FAIL = 7014,
        MATCH_MAKING_KICK_NOTIFY = 7015,	// 방장에게 보내는 방출 정보.


        // 매칭 멤버 목록 가져가기
        MATCH_MAKING_GET_MATCH_USER_LIST_REQUEST = 7016,
        MATCH_MAKING_GET_MATCH_USER_LIST_OK = 7017,
        MATCH_MAKING_GET_MATCH_USER_LIST_FAIL = 7018,

        // 매칭 룰 수정
        MATCH_MAKING_RULE_CHANGE_REQUEST = 7019,
        MATCH_MAKING_RULE_CHANGE_OK = 7020,
        MATCH_MAKING_RULE_CHANGE_FAIL = 7021,
        MATCH_MAKING_RULE_CHANGE_NOTIFY = 7022, // 룰 변경와 강퇴 등의 사항이 유저에게 전송됨.

        // 매칭 서버에게 현재 파라미터 정보 가져오기
        MATCH_MAKING_GET_MATCH_RULE_REQUEST = 7023,
        MATCH_MAKING_GET_MATCH_RULE_OK = 7024,
        MATCH_MAKING_GET_MATCH_RULE_FAIL = 7025,

        // 방장이 매칭 시작 요청
        MATCH_MAKING_PROCESSING_MASTER_START_REQUEST = 7026,
        MATCH_MAKING_PROCESSING_MASTER_START_OK = 7027,
        MATCH_MAKING_PROCESSING_MASTER_START_FAIL = 7028,
        MATCH_MAKING_PROCESSING_START_CANCEL_NOTIFY = 7029,	// 문제로 또는 취소로 매칭 전부 종료 신호를 알림.

        // 매칭 성공 후 룸 입장 요청.
        MATCH_PROCESSING_ROOM_JOIN_REQUEST = 7030,
        MATCH_PROCESSING_ROOM_JOIN_FAIL = 7031,

        // 7032 ~ : notify commands, send from matchd
        MATCH_MAKING_WAITING_LIST_NOTIFY = 7032,		// 워킹롤에 등록되어져 있는 사용자 리스트들.
        MATCH_MAKING_JOIN_USER_NOTIFY = 7033,	// 신규 들어감.
        MATCH_MAKING_EXIT_USER_NOTIFY = 7034,	// 나감.

        MATCH_MAKING_PROCESSING_MASTER_START_NOTIFY = 7035,	// 매칭 성공이 되어진 리스트. 유저 ID와 닉네임등이 리스트에 나온다.
        MATCH_MAKING_PRE_PROCESSING_NOTIFY = 7036,				// 매칭 시작 본처리 까리의 매칭 준비처리(리소스 재료 셋팅 오브져버등의 상황)

        // 7037 ~ 매칭 처리 완료 준비
        MATCH_MAKING_PROCESSING_COMPLETE_REQUEST = 7037,		// 리소스 상항이 완료되어고 타이머등이 문제가 없어 보낼 수 있는 상태. txID -> 7036에서 받아간 txid를 보낸다.
        MATCH_MAKING_PROCESSING_COMPLETE_OK = 7038,
        MATCH_MAKING_PROCESSING_COMPLETE_FAIL = 7039,
        MATCH_MAKING_PROCESSING_COMPLETE_FAIL_NOTIFY = 7040,	// 방에 들어가지 못했어. 즉 나쁜 넘을 빼곤 매칭하란 소리인것이다.

        // 매칭 유저 채팅 메시지
        MATCH_CHAT_TO_MATCH_WAITING_USER_REQUEST = 7041,
        MATCH_CHAT_TO_MATCH_WAITING_USER_OK = 7042,
        MATCH_CHAT_TO_MATCH_WAITING_USER_FAIL = 7043,
        MATCH_CHAT_TO_MATCH_WAITING_USER_NOTIFY = 7044, // UserNotifyMsg

        // 매치 서버에게 요청 후 플레이중인 플레이어 유효성 체크
        MATCH_GET_PLAYING_USER_COUNT_REQUEST = 7045,
        MATCH_GET_PLAYING_USER_COUNT_OK = 7046,
        MATCH_GET_PLAYING_USER_COUNT_FAIL = 7047,

        MATCH_TO_GS_CREATE_ROOM_REQUEST = 7048, // 매칭 성사후 방 생성
        MATCH_TO_GS_CREATE_ROOM_OK = 7049,
        MATCH_TO_GS_CREATE_ROOM_FAIL = 7050,

        MATCH_TO_GS_GET_USERINFO_REQUEST = 7051,
        MATCH_TO_GS_GET_USERINFO_OK = 7052,
        MATCH_TO_GS_GET_USERINFO_FAIL = 7053,

        MATCH_GS_CHECK_CAN_MATCHJOIN_REQUEST = 7054,
        MATCH_GS_CHECK_CAN_MATCHJOIN_OK = 7055,
        MATCH_GS_CHECK_CAN_MATCHJOIN_FAIL = 7056,

        /// <summary>
        /// The matchmaking band ends at 7056. Keep this marker one past the last command.
        /// </summary>
        MATCH_COMMAND_MAX = 7057  // 매치메이킹 서버 커맨드 끝
    }

    // GameMessage.DLLCallBackGameMsg.cs
    public enum DLLCallBackCommand : int
    {
        // 명령 값의 시작 
        DLL_GS_COMMAND_MIN = 9000,

        
        /// <summary>
        /// The numbering jumps from 9000 to 9011 and from 9012 to 9056. Values in between are still
        /// inside the band that CMD_to_String accepts.
        /// </summary>
        DLL_GS_SENDPACKET_REQUEST = 9011,
        DLL_GS_SENDPACKET_FAIL = 9012,

        //Send to Lobby User
        DLL_GS_SENDPACKET_LOBBY_REQUEST = 9056,
        DLL_GS_SENDPACKET_LOBBY_OK = 9057,
        DLL_GS_SENDPACKET_LOBBY_FAIL = 9058,

        /// <summary>
        /// One past the last DLL command. CMD_to_String treats it as an inclusive bound.
        /// </summary>
        DLL_GS_MAX = 9059
    }
    //
    // 메시지 서버
    //
    public enum MessageServerErrorCode : int
    {
        // NSLIB error codes from 200 min
        MSGERR_UNKNOWN_ERROR = 200,
        /// <summary>
        /// The message error band starts at 200, matching MESSAGE_ERR_MIN.
        /// </summary>
        MSGERR_LOAD_USER_DBINFO = 201,

        MSGERR_MS_JOINNOTIFY_FAIL = 202,
        MSGERR_CHANNELGROUP_NOT_FOUND = 203,
        MSGERR_INVALID_SERVICE_CODE = 204,
        MSGERR_ABNORMAL_LOGOUT_TIME_PENALTY = 205,
        MSGERR_UIDMAP_INSERT_FAIL = 206,
        MSERR_COULD_NOT_FIND_UID_IN_MAP = 207,
        MSGERR_COULD_NOT_FIND_USER_IN_MAP = 208,
        MSGERR_SAME_ACCOUNT_EXIST = 209,
        MSGERR_SAME_NICK_EXIST = 210,
        MSGERR_ALREADY_HAVE_NICK = 211,
        MSGERR_TOBOO_NICK = 212,
        MSGERR_TOBOO_ACCOUNT = 213,
        MSGERR_OVER_NICKNAME_SIZE = 214,
        MSGERR_OVER_ACCOUNT_SIZE = 215,
        MSGERR_INVALID_ACCOUNT = 216,
        MSGERR_INVALID_PASSWORD = 217,
        MSGERR_INVALID_REPLAY_CODE = 218,
        MSGERR_OVER_MAX_OTHER_USER_REPLAY = 219,

        MSGERR_INVAILD_PHTOINFO = 220,
        MSGERR_NOT_FOUND_USER_PHTOINFO = 221,

        MSGERR_LOAD_USER_SCORE_INFO = 222,

        MSGERR_CREATE_BASE_ACCOUNT = 223,
        MSGERR_AUTH_TYPE = 224,
        MSGERR_VERSION = 225,

        MSGERR_SERVER_FAIL = 226,

        MSGERR_OVER_MAX_ACCOUNT = 227,

        MSGERR_SNS_VERIFY = 228,

        MSGERR_OVER_EMAIL_SIZE = 229,
        MSGERR_OVER_PASSWORD_SIZE = 230,
        MSGERR_INVALID_EMAIL = 231,
        MSGERR_INVALID_ACCOUNT_EMAIL = 232,

        /// <summary>
        /// MAX ends the message band. Codes appended before it must keep it above the last real
        /// code.
        /// </summary>
        MAX = 233
    }
    //
    // 게임 서버 에러 코드
    //
    public enum GameServerErrorCode : int
    {
        // 서버간 통신등의 실행 중 에러 
        GSERR_TOMSGSERER_CERTIFY_FAIL = 1000,
        /// <summary>
        /// The game error band starts at 1000, matching GAME_ERR_MIN.
        /// </summary>
        GSERR_LOGIN_GET_SCORE = 1001,
        GSERR_LOGIN_SET_SCORE = 1002,
        GSERR_MS_JOINNOTIFY_FAIL = 1003,

        //입력 값 오류 
        GSERR_SEVICECODE_INVALID = 1004,
        GSERR_CHAT_SIZE_INVALID = 1005,

        //채팅 채널 관련 처리 실패
        GSERR_ALREADY_IN_CHANNEL = 1006,

        //채팅 채널 이동 실패
        GSERR_CHANNELGROUP_NOTFOUND = 1007,
        GSERR_CHANNEL_NOTFOUND = 1008,

        //채팅 채널에 들어가 있지 않음.
        GSERR_NOT_IN_CHANNEL = 1009,

        //룸에 있지 않음. (강퇴시..)
        GSERR_NOT_IN_ROOM = 1010,

        //유저를 찾을 수 없음. 
        GSERR_USER_NOT_FOUND = 1011,


        //패킷 사이즈 오버. DLL request 커맨드에서 packet size가 꽉 차 있음.
        GSERR_MAX_PACKETSIZE_OVER_FROM_DLL = 1012,

        //레벨 불일치 
        GSERR_LEVEL_MISMATCH = 1013,

        //방 입장 실패
        GSERR_CHANNEL_FULL = 1014,
        GSERR_USER_NOTFOUND = 1015,

        //점수 정보 가져오기 실패 from 메시지 서버
        GSERR_GET_SCORE_FAIL = 1016,

        //채널에도 룸에도 들어 가 있지 않음. (로그 아웃 시..)
        GSERR_NOT_IN_CHANNEL_AND_ROOM = 1017,

        //룸에 들어 있음,
        GSERR_IN_ROOM = 1018,

        //이미 룸에 들어가 있음. 
        GSERR_ALREADY_IN_ROOM = 1019,

        //서버 에러
        GSERR_SERVER_ERROR = 1020,

        //방의 최대 인원을 초과. 
        GSERR_OVER_MAX_USER_INROOM = 1021,

        //게임이 존재하지 않음. 
        GSERR_GAME_NOTFOUND = 1022,

        GSERR_ROOM_NOTFOUND = 1023,

        //비밀번호가 다름. 
        GSERR_ROOM_PWD_MISMATCH = 1024,

        //룸에 유저를 추가하지 못함. 
        GSERR_ADD_USER_TOROOM_ERROR = 1025,

        //대상 없음.
        GSERR_TARGET_USER_IS_EMPTY = 1026,

        //자기 유저를 강퇴함.
        GSERR_KICK_MYSELF = 1027,

        //다른 방의 유저를 강퇴시키려 함. 
        GSERR_KICK_OTHER_ROOM_USER = 1028,

        //강퇴 대상이 GM임.
        GSERR_TARGET_IS_GM = 1029,

        //DLL에서 체크 실패 유저 강퇴 
        GSERR_KICK_FAIL_IN_DLL = 1030,

        //DLL에서 체크 실패 방만듬 
        GSERR_CREATEROOM_CHECK_FAIL_IN_DLL = 1031,

        //DLL에서 체크 실패 방 입장
        GSERR_JOINROOM_CHECK_FAIL_IN_DLL = 1032,

        //DLL에서 체크 실패 방 변경 
        GSERR_MODIFYROOM_CHECK_FAIL_IN_DLL = 1033,

        //DLL 요청 실패 
        GSERR_DLL_REQUEST_FAIL = 1034,

        //DLL 브로드캐스트 실패 
        GSERR_DLL_BROADCAST_FAIL = 1035,

        // 채널 그룹 미스매치 
        GSERR_CHANNEL_MISMATCH = 1036,

        GSERR_UIDMAP_INSERT_FAIL = 1037,
        GSERR_EXITROOM_CHECK_FAIL_IN_DLL = 1038,

        GSERR_ABUSE_IP = 1039,

        // 아이템 사용 오류
        GSERR_ITEM_INVALID_SEQ = 1040,
        GSERR_ITEM_NOT_FOUND = 1041,

        GSERR_LOBBY_USER_DLL_REQUEST_FAIL = 1042,

        //Item 관련 
        GSERR_GAME_POINT_REFILL = 1043,

        //Apple receipt 검증
        GSERR_APPSTORE_ERR_RECEIPT_DATA_SIZE = 1044,
        GSERR_APPSTORE_ERR_VERIFY_RECEIPT_DATA = 1045,
        GSERR_APPSTORE_ERR_SERVER = 1046, 

        GSERR_NOT_ENOUGH_GP = 1047,

        GSERR_INVALID_COUPON = 1048,

        GSERR_CONFLICT_COUPON = 1049,

        GSERR_EXPIRATION_COUPON = 1050,

        GSERR_OVER_MAX_USE_COUNT_COUPON = 1051,

        /// <summary>
        /// MAX ends the game error band used by ERR_to_String.
        /// </summary>
        MAX = 1052
    }

    //
    // item 서버
    //
    public enum ItemServerErrorCode : int 
    {
        // item cache 접속 오류 
        ICSERR_CACHE_ERROR = 300,		// Item Cache 서버와 연결될 수 없음. ECHO dll에서 요청했을 때에만 발생 
        /// <summary>
        /// The item error band starts at 300, matching ITEM_ERR_MIN.
        /// </summary>
        ICSERR_UNKNOWN_ERROR = 301, 	// 알수 없는 에러 
        ICSERR_INVALID_UID = 302,		// 알수 없는 유저
        ICSERR_INVALID_SEQ = 303,		// 알수 없는 아이템
        ICSERR_INVALID_TYPE = 304,		// 유효하지 않은 아이템 타입 (gp, goods)
        ICSERR_INVALID_COUNT = 305,		// 아이템 갯수가 유효하지 않음
        ICSERR_ALREADY_USING = 306,		// 이미 사용중인 아이템을 사용 하려하는 경우
        ICSERR_NOT_EXPIRED_ITEM_ERROR = 307,	// 기한이 유효한 아이템을 기한 초과 아이템으로 변경하려는 경우
        ICSERR_COULD_NOT_INSERT_ITEM = 308,		// 아이템을 insert하지 못함
        ICSERR_ITEM_DB_ERROR = 309,				// 기타 DB 에러 (update나 delete가 수행되지 못함)
        ICSERR_COULD_NOT_USE_EXPIRATION_ITEM = 310,		// cci에서 요청한 것이 아닌 만료 아이템을 사용하려 함.

        // 중복 결제 오류 
        ICSERR_APPSTORE_ERR_RECEIPT_DATA_CONFLICT = 311,

        // 인앱 요청시 게임서버에서 생성하지 못했다고 리턴한 경우
        ICSERR_SERVER_CREATE_ITEM = 312,

        // 이미 사용중인 아이템의 요청이 두 번이상 온 경우
        ICSERR_SERVER_USING_ITEM = 313,

        /// <summary>
        /// MAX ends the item band. 314 is the inclusive upper bound in ERR_to_String.
        /// </summary>
        MAX = 314
    }
    //
    // 매치 메이킹 서버 에러 코드
    //
    public enum MatchMakingServerErrorCode : int 
    {
        /// <summary>
        /// The match error band starts at 3000, matching MATCH_ERR_MIN. The number 3000 is also
        /// used by GS_COMMAND_MIN, but commands and errors go through separate helpers.
        /// </summary>
        MATCHERR_UIDMAP_INSERT_FAIL = 3000,
        MATCHERR_TOMSGSERER_CERTIFY_FAIL = 3001,
        MATCHERR_LOGIN_GET_SCORE = 3002,

        MATCHERR_CHAT_SIZE_INVALID = 3003,
        MATCHERR_NOT_IN_ROOM = 3004,
        MATCHERR_INVALID_CHAT_TYPE = 3005,					//잘못된 채팅 타입		1009	1020 (GSERR_SERVER_ERROR)
        MATCHERR_INVALID_MATCH_TYPE = 3006,					//잘못된 매칭 타입		1009	1020 (GSERR_SERVER_ERROR)
        MATCHERR_INVALID_MATCH_STATUS = 3007,				//잘못된 위치로의 명령	(이미 다른 위치에 가입 되어 있음)
        MATCHERR_SERVER_ERROR = 3008,						//서버 에러
        MATCHERR_MATCH_CODE_SIZE_INVALID = 3009,			//잘못된 매칭 타입 크기

        MATCHERR_NOT_MASTER = 3010,							//방장 권한이 없음
        MATCHERR_INVALID_UID = 3011,						//잘못된 UID
        MATCHERR_FRIEND_MAX_PLAYER_OVER = 3012,					//친구 매치에서 인원 초과
        MATCHERR_MATCH_PROCESSING_STATUS = 3013,				//잘못된 프로세싱 상태
        MATCHERR_FRIEND_PREVIOUS_KICK_USER = 3014,				//이전에 방에서 킥당해 진입이 불가능 한 상태
        MATCHERR_ALREADY_PROCESSING_MASTER_START_REQUESTED = 3015,	//이미 방장 위임에 의한 매칭 시작 요청이 들어간 상태
        MATCHERR_CHAT_CHANNELMAP_INSERT_FAIL = 3016,			//채팅 채널 맵 등록 실패
        MATCHERR_OVER_MAX_USER = 3017,							//최대 인원 초과
        MATCHERR_PRIVATE_CHAT_CHANNEL_JOIN_COUNT_OVER = 3018,		//방에 가입된 유저수 초과
        MATCHERR_ALREADY_JOINED_CHAT_CHANNEL = 3019,			//이미 다른 방에 가입 되어 있음
        MATCHERR_NOT_IN_CHAT_CHANNEL = 3020,					//채팅 채널에 들어가 있지 않음.
        MATCHERR_INVALID_PLAY_TYPE = 3021,						//게임 플레이 타입 오류
        MATCHERR_GET_GS_INFO_FAIL = 3022,						//GS 정보 가져오기 실패

        MATCHERR_FRIEND_NOT_READY_ROOM = 3023,	// 친구룸에 준비된 사람이 4명이 안됨

        MATCHERR_NOT_ENOUGH_GP = 3024,	//GP 부족

        /// <summary>
        /// MAX ends the match error band. Codes above it fall to "Unknown Error".
        /// </summary>
        MAX = 3025 //enum count
    }
}
