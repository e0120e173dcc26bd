// 클라이언트 코드가 쓰는 명령 이름. 번호는 위의 서버 명령 열거형에서 가져온다.
// "이 클라이언트의 값" 이라고 적은 것은 서버 정의에 대응하는 명령이 없어 이 클라이언트가 정한 번호다 (각 대역의 MAX 뒤, 다른 명령과 겹치지 않음).
public partial class CCommand
{
	/// <summary>
	/// Names the lobby code uses: the first three copy server enum values and the last three are
	/// this client's own numbers.
	/// </summary>
	public static class MSG
	{
		/// <summary>
		/// Every (ushort) cast here is a constant expression, checked at compile time, so a server
		/// enum value above 65535 stops the build instead of wrapping.
		/// </summary>
		public const ushort LOBBY_CMD_SERVER_INFO = (ushort)CommonCommand.SERVER_STATUS_INFO;
		/// <summary>
		/// Holds the same number as CMD_GS_DIRECT_ENTER_FAIL, since both take GS_MATCH_FAIL_NOTIFY;
		/// C# rejects duplicate constant labels, so the two cannot both be case labels in one
		/// switch.
		/// </summary>
		public const ushort LOBBY_CMD_MATCH_FAIL_ACK = (ushort)GameServerCommand.GS_MATCH_FAIL_NOTIFY;
		public const ushort LOBBY_CMD_RECON_NFY = (ushort)GameServerCommand.GS_REMATCH_GAME_INFO_NOTIFY;
		/// <summary>
		/// 3188 and 3189 here, with 3190 for CMD_GS_DIRECT_CREATE_FAIL, form one run of
		/// client-chosen numbers.
		/// </summary>
		public const ushort LOBBY_CMD_NOTIFY_BATCH_TIME = 3188;		// 이 클라이언트의 값
		public const ushort LOBBY_CMD_NOTIFY_UNIJOIN_BAN = 3189;	// 이 클라이언트의 값
		/// <summary>
		/// A client-chosen number like the two above, but far from them at 7058.
		/// </summary>
		public const ushort LOBBY_CMD_REGI_MATCH_ACK = 7058;		// 이 클라이언트의 값
	}

	// 공용
	public const ushort CMD_SYSTEM_MESSAGE_NOTIFY = (ushort)CommonCommand.SYSTEM_MESSAGE;

	// 메시지 서버
	public const ushort CMD_VERSION_REQUEST = (ushort)MessageServerCommand.MSG_VERSION_CHECK_REQUEST;
	/// <summary>
	/// The version check answers with one of these two values; the fail value is called an update
	/// alert on this side.
	/// </summary>
	public const ushort CMD_VERSION_OK = (ushort)MessageServerCommand.MSG_VERSION_CHECK_OK;
	public const ushort CMD_UPDATE_ALERT = (ushort)MessageServerCommand.MSG_VERSION_CHECK_FAIL;
	public const ushort CMD_ACCOUNT_CREATE_OK = (ushort)MessageServerCommand.MSG_CREATE_ACCOUNT_OK;
	public const ushort CMD_ACCOUNT_CREATE_FAIL = (ushort)MessageServerCommand.MSG_CREATE_ACCOUNT_FAIL;
	public const ushort CMD_DELETE_ACCOUNT_OK = (ushort)MessageServerCommand.MSG_DELETE_ACCOUNT_OK;
	public const ushort CMD_DELETE_ACCOUNT_FAIL = (ushort)MessageServerCommand.MSG_DELETE_ACCOUNT_FAIL;
	public const ushort CMD_MSG_LOGIN_OK = (ushort)MessageServerCommand.MSG_LOGIN_OK;
	public const ushort CMD_MSG_LOGIN_FAIL = (ushort)MessageServerCommand.MSG_LOGIN_FAIL;
	/// <summary>
	/// The channel list request, with its reply and fail values on the next two lines.
	/// </summary>
	public const ushort CMD_RX_CHANNEL_LIST_REQUEST = (ushort)MessageServerCommand.CHANNEL_LIST_REQUEST;
	public const ushort CMD_MSG_CHANNEL_LIST_REPLY = (ushort)MessageServerCommand.CHANNEL_LIST_REPLY;
	public const ushort CMD_MSG_CHANNEL_LIST_FAIL = (ushort)MessageServerCommand.CHANNEL_LIST_FAIL;
	/// <summary>
	/// The game state names map to the server's disconnected-check results, so
	/// CMD_MSG_GAME_STATE_OK is whatever MSG_IS_DISCONNECTED_OK is.
	/// </summary>
	public const ushort CMD_MSG_GAME_STATE_OK = (ushort)MessageServerCommand.MSG_IS_DISCONNECTED_OK;
	public const ushort CMD_MSG_GAME_STATE_FAIL = (ushort)MessageServerCommand.MSG_IS_DISCONNECTED_FAIL;
	/// <summary>
	/// The photo info has two success values, for the user's photo and for the default photo, and
	/// one fail value.
	/// </summary>
	public const ushort CMD_MSG_GET_PHOTO_INFO_OK = (ushort)MessageServerCommand.MSG_GET_USER_PHOTO_INFO_OK;
	public const ushort CMD_MSG_GET_DEFAULT_PHOTO_INFO_OK = (ushort)MessageServerCommand.MSG_GET_USER_DEFAULT_PHOTO_INFO_OK;
	public const ushort CMD_MSG_GET_PHOTO_INFO_FAIL = (ushort)MessageServerCommand.MSG_GET_USER_PHOTO_INFO_FAIL;
	public const ushort CMD_MSG_SET_PHOTO_INFO_OK = (ushort)MessageServerCommand.MSG_SET_USER_PHOTO_INFO_OK;
	public const ushort CMD_MSG_SET_PHOTO_INFO_FAIL = (ushort)MessageServerCommand.MSG_SET_USER_PHOTO_INFO_FAIL;
	public const ushort CMD_ACCOUNT_PASSWORD_MODIFY_OK = (ushort)MessageServerCommand.MSG_CHANGE_PASSWORD_OK;
	public const ushort CMD_ACCOUNT_PASSWORD_MODIFY_FAIL = (ushort)MessageServerCommand.MSG_CHANGE_PASSWORD_FAIL;
	public const ushort CMD_ACCOUNT_EMAIL_MODIFY_OK = (ushort)MessageServerCommand.MSG_UPDATE_EMAIL_OK;
	public const ushort CMD_ACCOUNT_EMAIL_MODIFY_FAIL = (ushort)MessageServerCommand.MSG_UPDATE_EMAIL_FAIL;
	/// <summary>
	/// The Twitter verification OK value; its fail partner is the next constant.
	/// </summary>
	public const ushort CMD_SNS_ACCOUNT_VERIFY_TWITTER_OK = (ushort)MessageServerCommand.MSG_VERIFY_TWITTER_ACCOUNT_OK;
	/// <summary>
	/// Despite GOOGLE in its name, this equals MSG_VERIFY_TWITTER_ACCOUNT_FAIL, so code that tests
	/// it reacts to the Twitter verification failure.
	/// </summary>
	public const ushort CMD_SNS_ACCOUNT_VERIFY_GOOGLE_FAIL = (ushort)MessageServerCommand.MSG_VERIFY_TWITTER_ACCOUNT_FAIL;
	public const ushort CMD_SNS_ACCOUNT_VERIFY_FACEBOOK_OK = (ushort)MessageServerCommand.MSG_VERIFY_FACEBOOK_ACCOUNT_OK;
	public const ushort CMD_SNS_ACCOUNT_VERIFY_FACEBOOK_FAIL = (ushort)MessageServerCommand.MSG_VERIFY_FACEBOOK_ACCOUNT_FAIL;
	public const ushort CMD_CREATE_SNS_ACCOUNT_OK = (ushort)MessageServerCommand.MSG_CREATE_SNS_GAME_ACCOUNT_OK;
	public const ushort CMD_CREATE_SNS_ACCOUNT_FAIL = (ushort)MessageServerCommand.MSG_CREATE_SNS_GAME_ACCOUNT_FAIL;
	/// <summary>
	/// Carries the server's double-login notify value under a login-fail name.
	/// </summary>
	public const ushort CMD_OTHERS_LOGIN_FAIL = (ushort)MessageServerCommand.MSG_DOUBLE_LOGIN_NOTIFY;
	/// <summary>
	/// The temporary password pair maps to the results of the account e-mail check, and the
	/// identify pair below maps to the password change by e-mail.
	/// </summary>
	public const ushort CMD_ACCOUNT_GET_TEMP_PW_OK = (ushort)MessageServerCommand.MSG_CHECK_USER_ACCOUNT_EMAIL_OK;
	public const ushort CMD_ACCOUNT_GET_TEMP_PW_FAIL = (ushort)MessageServerCommand.MSG_CHECK_USER_ACCOUNT_EMAIL_FAIL;
	public const ushort CMD_ACCOUNT_PASSWORD_IDENTIFY_OK = (ushort)MessageServerCommand.MSG_CHANGE_USER_PW_BY_EMAIL_OK;
	public const ushort CMD_ACCOUNT_PASSWORD_IDENTIFY_FAIL = (ushort)MessageServerCommand.MSG_CHANGE_USER_PW_BY_EMAIL_FAIL;
	/// <summary>
	/// Client-chosen values 2142 to 2144, placed after the message server's band.
	/// </summary>
	public const ushort CMD_RESTRICTION_ALERT = 2142;		// 이 클라이언트의 값
	public const ushort CMD_RECEIVEMESSAGE_NOTIFY = 2143;	// 이 클라이언트의 값
	public const ushort CMD_SLK_SEND_ERR = 2144;			// 이 클라이언트의 값

	// 게임 서버
	public const ushort CMD_GS_LOGIN_OK = (ushort)GameServerCommand.GS_LOGIN_OK;
	/// <summary>
	/// The login fail value, paired with CMD_GS_LOGIN_OK just above.
	/// </summary>
	public const ushort CMD_GS_LOGIN_FAIL = (ushort)GameServerCommand.GS_LOGIN_FAIL;
	/// <summary>
	/// Channel and room enter and leave each get an OK and a FAIL value, mapped to the server's
	/// JOIN and EXIT names.
	/// </summary>
	public const ushort CMD_GS_CHANNEL_ENTER_OK = (ushort)GameServerCommand.GS_JOIN_CHANNEL_OK;
	public const ushort CMD_GS_CHANNEL_ENTER_FAIL = (ushort)GameServerCommand.GS_JOIN_CHANNEL_FAIL;
	public const ushort CMD_GS_CHANNEL_LEAVE_OK = (ushort)GameServerCommand.GS_EXIT_CHANNEL_OK;
	public const ushort CMD_GS_CHANNEL_LEAVE_FAIL = (ushort)GameServerCommand.GS_EXIT_CHANNEL_FAIL;
	public const ushort CMD_GS_ROOM_ENTER_OK = (ushort)GameServerCommand.GS_JOIN_ROOM_OK;
	public const ushort CMD_GS_ROOM_ENTER_FAIL = (ushort)GameServerCommand.GS_JOIN_ROOM_FAIL;
	public const ushort CMD_GS_ROOM_LEAVE_OK = (ushort)GameServerCommand.GS_EXIT_ROOM_OK;
	public const ushort CMD_GS_ROOM_LEAVE_FAIL = (ushort)GameServerCommand.GS_EXIT_ROOM_FAIL;
	public const ushort CMD_GS_GET_BASESCORE_EX_OK = (ushort)GameServerCommand.GS_GET_BASESCORE_EX_OK;
	public const ushort CMD_GS_GET_SERVER_TIME_OK = (ushort)GameServerCommand.GS_GET_SERVER_TIME_OK;
	public const ushort CMD_GS_CHECK_ENTRANCE_LOBBY_OK = (ushort)GameServerCommand.GS_ENTRANCE_LOBBY_CHECK_OK;
	public const ushort CMD_GS_CHECK_ENTRANCE_LOBBY_FAIL = (ushort)GameServerCommand.GS_ENTRANCE_LOBBY_CHECK_FAIL;
	/// <summary>
	/// Only the fail result of setting the equipped title has a name here.
	/// </summary>
	public const ushort CMD_CHANGE_EQUIP_TITLE_FAIL = (ushort)GameServerCommand.GS_SET_EQUIPED_TITLE_FAIL;
	/// <summary>
	/// Holds a request value; the next constant holds its reply, GS_GET_TITLE_INFO_OK.
	/// </summary>
	public const ushort CMD_GET_MY_TITLE_EX = (ushort)GameServerCommand.GS_GET_TITLE_INFO_REQUEST;
	public const ushort CMD_GS_UPDATE_MY_TITLE_EX = (ushort)GameServerCommand.GS_GET_TITLE_INFO_OK;
	public const ushort CMD_GS_ADMIN_ADD_GP_OK = (ushort)GameServerCommand.GS_ADMIN_ADD_GP_OK;
	/// <summary>
	/// Receipt verification OK and fail; the fail value is named here as a signature failure.
	/// </summary>
	public const ushort CMD_GS_ITEM_PURCHASE_RECEIPT_OK = (ushort)GameServerCommand.GS_VERIFY_RECEIPT_OK;
	public const ushort CMD_GS_ITEM_PURCHASE_SIGNATURE_FAIL = (ushort)GameServerCommand.GS_VERIFY_RECEIPT_FAIL;
	public const ushort CMD_GS_NICKNAME_CHANGE_OK = (ushort)GameServerCommand.GS_CHANGE_NICKNAME_OK;
	public const ushort CMD_GS_NICKNAME_CHANGE_FAIL = (ushort)GameServerCommand.GS_CHANGE_NICKNAME_FAIL;
	/// <summary>
	/// The same number as MSG.LOBBY_CMD_MATCH_FAIL_ACK.
	/// </summary>
	public const ushort CMD_GS_DIRECT_ENTER_FAIL = (ushort)GameServerCommand.GS_MATCH_FAIL_NOTIFY;
	/// <summary>
	/// Client-chosen, the third in the 3188 to 3190 run.
	/// </summary>
	public const ushort CMD_GS_DIRECT_CREATE_FAIL = 3190;	// 이 클라이언트의 값
	/// <summary>
	/// Maps to the server's penalty confirm request, keeping the server enum's spelling.
	/// </summary>
	public const ushort CMD_RESET_ABNORMAL_PAIN = (ushort)GameServerCommand.GS_ABNORMAL_PANELTY_CONFIRM_REQUEST;
	public const ushort CMD_GS_ITEM_PURCHASE_COUPON_OK = (ushort)GameServerCommand.GS_VERIFY_COUPON_OK;
	public const ushort CMD_GS_ITEM_PURCHASE_COUPON_FAIL = (ushort)GameServerCommand.GS_VERIFY_COUPON_FAIL;
	public const ushort CMD_GP_EVENT_COMPLETE_REQ = (ushort)GameServerCommand.GS_GP_EVENT_COMPLETE_REQUEST;
	public const ushort CMD_GS_GP_EVENT_COMPLETE_OK = (ushort)GameServerCommand.GS_GP_EVENT_COMPLETE_OK;
	public const ushort CMD_GS_GP_EVENT_COMPLETE_FAIL = (ushort)GameServerCommand.GS_GP_EVENT_COMPLETE_FAIL;
	/// <summary>
	/// Four market receipt and signature results; STORESERVICE_REQUEST below holds the signature OK
	/// value despite its name.
	/// </summary>
	public const ushort CMD_GSPM_ITEM_PURCHASE_GMARKET_RECEIPT_OK = (ushort)GameServerCommand.GS_VERIFY_GMARKET_RECEIPT_OK;
	public const ushort CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL = (ushort)GameServerCommand.GS_VERIFY_GMARKET_RECEIPT_FAIL;
	public const ushort CMD_GSPM_ITEM_STORESERVICE_REQUEST = (ushort)GameServerCommand.GS_VERIFY_GMARKET_SIGNATURE_OK;
	public const ushort CMD_GSPM_ITEM_PURCHASE_GMARKET_SIGNATURE_FAIL = (ushort)GameServerCommand.GS_VERIFY_GMARKET_SIGNATURE_FAIL;
	public const ushort CMD_GET_GAME_ITEM_LIST_OK = (ushort)GameServerCommand.GS_GET_GAME_ITEM_LIST_OK;
	public const ushort CMD_GET_GAME_ITEM_LIST_FAIL = (ushort)GameServerCommand.GS_GET_GAME_ITEM_LIST_FAIL;
	/// <summary>
	/// Holds the server's new title notify value.
	/// </summary>
	public const ushort CMD_UPDATE_ITEM_INFO_NOTIFY = (ushort)GameServerCommand.GS_NEW_TITLE_NOTIFY;

	// 매치메이킹 서버
	public const ushort CMD_MATCH_START_OK = (ushort)MatchMakingServerCommand.MATCH_MAKING_JOIN_OK;
	/// <summary>
	/// The matchmaking join OK and fail are named MATCH_START here.
	/// </summary>
	public const ushort CMD_MATCH_START_FAIL = (ushort)MatchMakingServerCommand.MATCH_MAKING_JOIN_FAIL;
	public const ushort CMD_MATCHMAKING_NOTIFY_MASTER = (ushort)MatchMakingServerCommand.MATCH_MAKING_PROCESSING_NOTIFY;
	/// <summary>
	/// The cancel request value, with its OK and fail on the next two lines.
	/// </summary>
	public const ushort CMD_MATCH_STOP = (ushort)MatchMakingServerCommand.MATCH_MAKING_CANCEL_REQUEST;
	public const ushort CMD_MATCH_STOP_OK = (ushort)MatchMakingServerCommand.MATCH_MAKING_CANCEL_OK;
	public const ushort CMD_MATCH_STOP_FAIL = (ushort)MatchMakingServerCommand.MATCH_MAKING_CANCEL_FAIL;
	public const ushort CMD_MATCHMAKING_WAITINGLIST_REQUEST = (ushort)MatchMakingServerCommand.MATCH_MAKING_GET_MATCH_USER_LIST_REQUEST;
	public const ushort CMD_MATCHMAKING_RULE_CHANGE = (ushort)MatchMakingServerCommand.MATCH_MAKING_RULE_CHANGE_REQUEST;
	public const ushort CMD_MATCHMAKING_RULE_CHANGE_OK = (ushort)MatchMakingServerCommand.MATCH_MAKING_RULE_CHANGE_OK;
	public const ushort CMD_MATCHMAKING_RULE_CHANGE_FAIL = (ushort)MatchMakingServerCommand.MATCH_MAKING_RULE_CHANGE_FAIL;
	public const ushort CMD_MATCHMAKING_GET_MATCH_RULE_OK = (ushort)MatchMakingServerCommand.MATCH_MAKING_GET_MATCH_RULE_OK;
	public const ushort CMD_MATCHMAKING_GET_MATCH_RULE_FAIL = (ushort)MatchMakingServerCommand.MATCH_MAKING_GET_MATCH_RULE_FAIL;
	/// <summary>
	/// Holds the master start request value; CMD_MATCHMAKING_START_COMPLETE below is its OK.
	/// </summary>
	public const ushort CMD_MATCH_GAME_START_OF_GUEST = (ushort)MatchMakingServerCommand.MATCH_MAKING_PROCESSING_MASTER_START_REQUEST;
	public const ushort CMD_MATCHMAKING_START_COMPLETE = (ushort)MatchMakingServerCommand.MATCH_MAKING_PROCESSING_MASTER_START_OK;
	public const ushort CMD_MATCH_MAKING_MASTER_START_FAIL = (ushort)MatchMakingServerCommand.MATCH_MAKING_PROCESSING_MASTER_START_FAIL;
	/// <summary>
	/// Despite STOP_FAIL in its name, this holds the start-cancel notify value.
	/// </summary>
	public const ushort CMD_MATCHMAKING_STOP_FAIL = (ushort)MatchMakingServerCommand.MATCH_MAKING_PROCESSING_START_CANCEL_NOTIFY;
	public const ushort CMD_MATCH_MAKING_BEAMUP_COMMAND = (ushort)MatchMakingServerCommand.MATCH_PROCESSING_ROOM_JOIN_REQUEST;
	public const ushort CMD_MATCHMAKING_NOTIFY_USER = (ushort)MatchMakingServerCommand.MATCH_MAKING_WAITING_LIST_NOTIFY;
	public const ushort CMD_MATCHMAKING_JOIN_USER_NOTIFY = (ushort)MatchMakingServerCommand.MATCH_MAKING_JOIN_USER_NOTIFY;
	public const ushort CMD_MATCHMAKING_USER_EXIT_NOTIFY = (ushort)MatchMakingServerCommand.MATCH_MAKING_EXIT_USER_NOTIFY;
	public const ushort CMD_MATCHMAKING_START_COMPLETE_BROADCAST = (ushort)MatchMakingServerCommand.MATCH_MAKING_PROCESSING_MASTER_START_NOTIFY;
	/// <summary>
	/// Holds the processing complete request value.
	/// </summary>
	public const ushort CMD_MATCHMAKING_BEAMUP_COMMAND_DONE = (ushort)MatchMakingServerCommand.MATCH_MAKING_PROCESSING_COMPLETE_REQUEST;
}
