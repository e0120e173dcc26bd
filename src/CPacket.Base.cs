/*
 * Turns packet objects into bytes and back by reflection, and frames them for sending. Serialize
 * and Deserialize walk Fields, base class first, and hand each field to WriteValue or ReadValue,
 * which recurse into arrays and nested records. The stream carries no lengths or markers, so both
 * sides must share the same field lists. Class fields go through compiled accessors cached in two
 * shared dictionaries; struct fields go through plain reflection. MsgBase measures itself into
 * h_psize, and TransmissionBuffer wraps a finished packet in a 4-byte envelope holding the total
 * length and an encoding flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;

// 패킷의 기본형, 전송 봉투, 열거형, 직렬화
public partial class CPacket
{
	// 이 클라이언트가 정한 값 (스크립트가 정하지 않는 것; 스탠드인 서버도 같은 표를 쓴다): 아래 상수, EncodingMethod,
	// MSGServiceCode, GAME_SERVER_ERROR / MESSAGE_SERVER_ERROR 의 번호, 봉투와 GsGameDllRequest 의 머리, 모든 패킷의 필드 순서와 Pack = 1
	// 와이드 문자열(UTF-16LE, 0 종료) 필드의 용량, 문자 단위
	public const int WSTR_ID			= 64;		// 계정, 닉네임 (SNS 계정은 접두어 + 플랫폼 계정)
	/// <summary>
	/// Like every WSTR_ capacity, this counts UTF-16 characters, so 16 characters take 32 bytes in
	/// the packet and WSTR_ID's 64 take 128.
	/// </summary>
	public const int WSTR_PASSWORD		= 16;
	public const int WSTR_EMAIL			= 64;
	public const int WSTR_CODE			= 16;		// 쿠폰, 매치 코드
	public const int WSTR_MACHINE		= 64;		// machineID, strMachineType, osVersionInfo
	public const int WSTR_MESSAGE		= 256;		// 시스템 메시지, 끊김 사유, 등록 ID
	/// <summary>
	/// Unlike the WSTR_ values, this one is counted in bytes.
	/// </summary>
	public const int TOKEN_SIZE			= 1024;		// SNS 토큰 (ASCII 바이트)
	public const int PAGE_SIZE			= 4000;		// 사진 한 페이지
	public const int RECEIPT_SIZE		= 4062;		// 애플 영수증
	public const int GMARKET_PAGE_SIZE	= 4058;		// 마켓 영수증 한 페이지
	public const int SIGNATURE_SIZE		= 1024;
	/// <summary>
	/// Matches the offsets TransmissionBuffer uses: esize at byte 0, eflag at byte 2, and the
	/// payload from byte 4.
	/// </summary>
	public const int ENVELOPE_SIZE		= 4;		// TransmissionBuffer.env: esize, eflag (각 ushort)
	/// <summary>
	/// Both game packet constructors put this into their game field.
	/// </summary>
	public const ushort GAME_CODE		= 78;		// GsGameDllRequest 의 라우팅 게임 코드

	/// <summary>
	/// TransmissionBuffer's Buffer setter always stamps EncodedIndividual.
	/// </summary>
	public enum EncodingMethod : ushort
	{
		EncodedPlaintext	= 0,
		EncodedCommon		= 1,
		EncodedIndividual	= 2,
	}

	public enum MSGServiceCode : ushort
	{
		SERVICE_CODE_BOARDGAMES = 1,
	}

	// ResultFail.errorCode 값. 비슷한 CCommand 에러 코드가 있는 것은 그 번호를, 없는 것은 게임 서버 에러 대역 뒤의 번호를 쓴다
	public enum GAME_SERVER_ERROR : uint
	{
		ERROR_ITEM_NOT_FIND_SEQ				= (uint)CCommand.GameServerErrorCode.GSERR_ITEM_INVALID_SEQ,
		ERROR_ITEM_NOT_FIND_REFILL_ITEM		= (uint)CCommand.GameServerErrorCode.GSERR_GAME_POINT_REFILL,
		ERROR_INSUFFICIENT_USER_GP			= (uint)CCommand.GameServerErrorCode.GSERR_NOT_ENOUGH_GP,
		/// <summary>
		/// The members after this one count up from it: 1054, 1055 and 1056.
		/// </summary>
		ERROR_ITEM_NOT_EXIST_TABLE			= 1053,
		ERROR_ITEM_DIFFERENT_RECEIPT_USERID,
		ERROR_ITEM_PURCHASE_PROHIBITION,
		ERROR_ITEM_RECONNECTION_AVAILABLE,
	}

	public enum MESSAGE_SERVER_ERROR : uint
	{
		ERROR_WRONG_PLATTYPE				= (uint)CCommand.MessageServerErrorCode.MSGERR_AUTH_TYPE,
	}

	// 필드를 선언 순서(기본 클래스 먼저)대로 Pack = 1 로 읽고 쓴다: bool 은 1바이트, 배열은 ByValArray 의 SizeConst
	// (없으면 할당된 길이)만큼, 레코드(구조체, 클래스)는 그 필드들을 차례로
	static List<FieldInfo> Fields(Type t)
	{
		// Recurses to the base first, so for GsGameDllRequest the order is h_psize, h_cmd,
		// h_sequenceNum, game, bodySize, body; the walk stops at object, and at ValueType for
		// structs.
		List<FieldInfo> list = (t.BaseType == null || t.BaseType == typeof(object) || t.BaseType == typeof(ValueType))
			? new List<FieldInfo>() : Fields(t.BaseType);
		// DeclaredOnly keeps inherited fields from being listed twice. Private fields count too,
		// including an auto-property's backing field, so adding one changes the wire layout.
		foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			list.Add(f);
		return list;
	}

	// Pack = 1 인 클래스의 필드는 정렬되지 않을 수 있고, 그런 필드를 리플렉션으로 읽고 쓰면 aarch64 에서
	// 프로세스가 죽는다 (SIGBUS). 그래서 클래스의 필드는 컴파일한 접근자로 읽고 쓴다
	static Dictionary<FieldInfo, Func<object, object>> s_getters = new Dictionary<FieldInfo, Func<object, object>>();
	static Dictionary<FieldInfo, Action<object, object>> s_setters = new Dictionary<FieldInfo, Action<object, object>>();

	static object GetField(FieldInfo f, object o)
	{
		// Struct fields are read with plain reflection.
		if (f.DeclaringType.IsValueType)
			return f.GetValue(o);
		Func<object, object> getter;
		lock (s_getters)
		{
			// Builds one compiled accessor per field, under the lock so two threads do not build
			// the same one twice; the call itself runs outside the lock.
			if (!s_getters.TryGetValue(f, out getter))
			{
				ParameterExpression p = Expression.Parameter(typeof(object));
				// Casts the object to the declaring type, reads the field and boxes the result.
				getter = Expression.Lambda<Func<object, object>>(Expression.Convert(Expression.Field(Expression.Convert(p, f.DeclaringType), f), typeof(object)), p).Compile();
				s_getters[f] = getter;
			}
		}
		return getter(o);
	}

	static void SetField(FieldInfo f, object o, object v)
	{
		if (f.DeclaringType.IsValueType)
		{
			// On a boxed struct, SetValue changes the box itself, which ReadValue then returns.
			f.SetValue(o, v);
			return;
		}
		Action<object, object> setter;
		lock (s_setters)
		{
			if (!s_setters.TryGetValue(f, out setter))
			{
				ParameterExpression p = Expression.Parameter(typeof(object));
				ParameterExpression value = Expression.Parameter(typeof(object));
				// The value is cast to the field type, so a null for a value-type field throws.
				setter = Expression.Lambda<Action<object, object>>(Expression.Assign(Expression.Field(Expression.Convert(p, f.DeclaringType), f), Expression.Convert(value, f.FieldType)), p, value).Compile();
				s_setters[f] = setter;
			}
		}
		setter(o, v);
	}

	static int ArrayLength(FieldInfo f, object value)
	{
		MarshalAsAttribute ma = f.GetCustomAttribute<MarshalAsAttribute>();
		// A SizeConst wins over the array's real length: keyBlob always writes 4 bytes, body (with
		// no attribute) writes as many as it holds, and a null array writes 0.
		if (ma != null && ma.SizeConst > 0)
			return ma.SizeConst;
		return value == null ? 0 : ((Array)value).Length;
	}

	public static byte[] Serialize(object o)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		WriteFields(w, o);
		return ms.ToArray();
	}

	public static void Deserialize(byte[] buf, int offset, object o)
	{
		// Reads from offset onward; bytes past the last field are left unread, and a buffer that
		// is too short ends in an EndOfStreamException from the reader.
		ReadFields(new BinaryReader(new MemoryStream(buf, offset, buf.Length - offset)), o);
	}

	static void WriteFields(BinaryWriter w, object o)
	{
		foreach (FieldInfo f in Fields(o.GetType()))
		{
			object v = GetField(f, o);
			WriteValue(w, f.FieldType, v, f.FieldType.IsArray ? ArrayLength(f, v) : 0);
		}
	}

	static void WriteValue(BinaryWriter w, Type t, object v, int len)
	{
		// For rank above one, the elements' raw bytes are copied as one block, which needs
		// primitive elements and a non-null array.
		if (t.IsArray && t.GetArrayRank() > 1)
		{
			// 다차원 배열은 기본형 원소만 있다: 행 우선 순서 그대로
			byte[] raw = new byte[System.Buffer.ByteLength((Array)v)];
			System.Buffer.BlockCopy((Array)v, 0, raw, 0, raw.Length);
			w.Write(raw);
			return;
		}
		if (t.IsArray)
		{
			Array a = (Array)v;
			// Writes exactly len elements: a shorter array is padded with default values and a
			// longer one is cut, so a 10-element array in a 256-slot field writes 10 values, then
			// 246 zeros.
			for (int i = 0; i < len; i++)
				WriteValue(w, t.GetElementType(), (a != null && i < a.Length) ? a.GetValue(i) : null, 0);
			return;
		}
		if (t.IsEnum)
			t = Enum.GetUnderlyingType(t);
		// A missing value is written as its type's default: zero for numbers, or for classes a
		// fresh record built through its non-public constructor.
		if (v == null)
			v = Activator.CreateInstance(t, true);
		// BinaryWriter writes every number little-endian with no padding, matching Pack = 1.
		switch (Type.GetTypeCode(t))
		{
			case TypeCode.Boolean:	w.Write(Convert.ToBoolean(v)); return;
			case TypeCode.SByte:	w.Write(Convert.ToSByte(v)); return;
			case TypeCode.Byte:		w.Write(Convert.ToByte(v)); return;
			case TypeCode.Int16:	w.Write(Convert.ToInt16(v)); return;
			case TypeCode.UInt16:	w.Write(Convert.ToUInt16(v)); return;
			// A char is written as its 16-bit code unit, the UTF-16 form that the wide-string
			// fields use.
			case TypeCode.Char:		w.Write((ushort)(char)v); return;
			case TypeCode.Int32:	w.Write(Convert.ToInt32(v)); return;
			case TypeCode.UInt32:	w.Write(Convert.ToUInt32(v)); return;
			case TypeCode.Int64:	w.Write(Convert.ToInt64(v)); return;
			case TypeCode.UInt64:	w.Write(Convert.ToUInt64(v)); return;
			case TypeCode.Single:	w.Write((float)v); return;
			case TypeCode.Double:	w.Write((double)v); return;
		}
		// Any other type is a record: its fields are written inline, with no length or marker.
		WriteFields(w, v);
	}

	static void ReadFields(BinaryReader r, object o)
	{
		foreach (FieldInfo f in Fields(o.GetType()))
		{
			object v = GetField(f, o);
			SetField(f, o, ReadValue(r, f.FieldType, v, f.FieldType.IsArray ? ArrayLength(f, v) : 0));
		}
	}

	static object ReadValue(BinaryReader r, Type t, object cur, int len)
	{
		if (t.IsArray && t.GetArrayRank() > 1)
		{
			// Reads as many bytes as the existing array holds, so that array must already be
			// allocated at its final size.
			byte[] raw = r.ReadBytes(System.Buffer.ByteLength((Array)cur));
			System.Buffer.BlockCopy(raw, 0, (Array)cur, 0, raw.Length);
			return cur;
		}
		if (t.IsArray)
		{
			Array a = (Array)cur;
			// Reuses the existing array when it is long enough, otherwise creates one of len
			// elements; a field with no SizeConst takes its length from the current array, so an
			// empty body reads no bytes.
			if (a == null || a.Length < len)
				a = Array.CreateInstance(t.GetElementType(), len);
			for (int i = 0; i < len; i++)
				a.SetValue(ReadValue(r, t.GetElementType(), a.GetValue(i), 0), i);
			return a;
		}
		if (t.IsEnum)
			return Enum.ToObject(t, ReadValue(r, Enum.GetUnderlyingType(t), null, 0));
		switch (Type.GetTypeCode(t))
		{
			// Any nonzero byte reads as true.
			case TypeCode.Boolean:	return r.ReadByte() != 0;
			case TypeCode.SByte:	return r.ReadSByte();
			case TypeCode.Byte:		return r.ReadByte();
			case TypeCode.Int16:	return r.ReadInt16();
			case TypeCode.UInt16:	return r.ReadUInt16();
			case TypeCode.Char:		return (char)r.ReadUInt16();
			case TypeCode.Int32:	return r.ReadInt32();
			case TypeCode.UInt32:	return r.ReadUInt32();
			case TypeCode.Int64:	return r.ReadInt64();
			case TypeCode.UInt64:	return r.ReadUInt64();
			case TypeCode.Single:	return r.ReadSingle();
			case TypeCode.Double:	return r.ReadDouble();
		}
		// A null record is created before its fields are read into it.
		if (cur == null)
			cur = Activator.CreateInstance(t, true);
		ReadFields(r, cur);
		return cur;
	}

	//---------------------------------------------------------------------
	// 메시지 서버, 게임 서버 패킷의 머리
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgBase
	{
		/// <summary>
		/// The packet's total byte count as Serialize writes it, this field included; SetSize sets
		/// it.
		/// </summary>
		public ushort h_psize;
		public ushort h_cmd;
		public uint h_sequenceNum;

		public MsgBase()
		{
			// Derived field initializers have already run at this point, so the size covers their
			// arrays; derived constructors still call SetSize after their own bodies.
			SetSize();
		}

		protected void SetSize()
		{
			// Serializes the whole packet once to measure it; the ushort cast wraps sizes above
			// 65535.
			h_psize = (ushort)GetBytes().Length;
		}

		public virtual byte[] GetBytes()
		{
			return Serialize(this);
		}

		public virtual void SetBytes(byte[] buf)
		{
			Deserialize(buf, 0, this);
		}
	}

	// 게임 패킷의 머리 (MsgBase 없이 GsGameDllRequest / DllToGsSendPacketRequest 의 몸체에 실린다)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class mj_packet_base_c
	{
		public enum CMDTYPE
		{
			CT_REQ = 1,
			CT_ACK = 2,
		}

		public ushort game_cmd;
		/// <summary>
		/// Starts as a request unless SetBaseData changes it.
		/// </summary>
		public short game_cmdtype = (short)CMDTYPE.CT_REQ;

		public void SetBaseData(MJ_COMMAND cmd, CMDTYPE type)
		{
			game_cmd = (ushort)cmd;
			game_cmdtype = (short)type;
		}

		// 동기 명령(MJCMD_SYNC_BEGIN 과 MJCMD_SYNC_END 사이)은 CMsgHandler.CanReceive() 일 때만 전달된다
		public bool IsSync()
		{
			// Both bounds are exclusive, so the two marker values themselves are not sync
			// commands.
			return game_cmd > (ushort)MJ_COMMAND.MJCMD_SYNC_BEGIN && game_cmd < (ushort)MJ_COMMAND.MJCMD_SYNC_END;
		}

		public virtual byte[] GetBytes()
		{
			return Serialize(this);
		}

		public virtual void SetBytes(byte[] buf)
		{
			Deserialize(buf, 0, this);
		}
	}

	// 암호화 봉투: esize(봉투를 포함한 프레임 전체 길이), eflag, 그 뒤에 XOR 한 패킷
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct envelope_s
	{
		/// <summary>
		/// For example, a 20-byte packet gives an esize of 24.
		/// </summary>
		public ushort esize;
		public ushort eflag;
	}

	public class TransmissionBuffer
	{
		public envelope_s env;
		byte[] m_buffer;

		public byte[] Buffer
		{
			get { return m_buffer; }
			set
			{
				m_buffer = value;
				// Each assignment recomputes esize and sets eflag to EncodedIndividual; the value
				// must not be null.
				env.esize = (ushort)(ENVELOPE_SIZE + value.Length);
				env.eflag = (ushort)EncodingMethod.EncodedIndividual;
			}
		}

		public byte[] GetBytes()
		{
			// Buffer must be set first: env.esize sizes the frame and m_buffer fills it.
			byte[] ar = new byte[env.esize];
			BitConverter.GetBytes(env.esize).CopyTo(ar, 0);
			BitConverter.GetBytes(env.eflag).CopyTo(ar, 2);
			System.Buffer.BlockCopy(m_buffer, 0, ar, ENVELOPE_SIZE, m_buffer.Length);
			return ar;
		}

		public void SetBytes(byte[] data, int offset)
		{
			// esize includes the envelope, so the payload is esize minus 4 bytes; an esize below 4
			// makes the length negative and the allocation throws.
			env.esize = BitConverter.ToUInt16(data, offset);
			env.eflag = BitConverter.ToUInt16(data, offset + 2);
			m_buffer = new byte[env.esize - ENVELOPE_SIZE];
			System.Buffer.BlockCopy(data, offset + ENVELOPE_SIZE, m_buffer, 0, m_buffer.Length);
		}
	}

	// 클라이언트 -> 게임 서버: 게임 패킷을 실어 보낸다
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsGameDllRequest : MsgBase
	{
		public ushort game;
		public ushort bodySize;
		/// <summary>
		/// With no SizeConst, body serializes at its current length; SetBody keeps body and
		/// bodySize in step.
		/// </summary>
		public byte[] body = new byte[0];

		public GsGameDllRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_GAME_DLL_REQUEST;
			game = GAME_CODE;
			// The empty size is 12 bytes: 8 header bytes plus game and bodySize; after
			// SetBody(data, 30) it is 42.
			SetSize();
		}

		public void SetBody(byte[] data, int size)
		{
			// Copies the first size bytes of data, which must hold at least that many.
			body = new byte[size];
			System.Buffer.BlockCopy(data, 0, body, 0, size);
			bodySize = (ushort)size;
			SetSize();
		}
	}

	// 게임 서버 -> 클라이언트: 게임 패킷 (GsGameDllRequest 와 같은 모양)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class DllToGsSendPacketRequest : MsgBase
	{
		public ushort game;
		public ushort bodySize;
		public byte[] body = new byte[0];

		public DllToGsSendPacketRequest()
		{
			h_cmd = (ushort)CCommand.DLLCallBackCommand.DLL_GS_SENDPACKET_REQUEST;
			game = GAME_CODE;
			SetSize();
		}

		/// <summary>
		/// Parsed by hand at fixed offsets because the generic reader would read body at its
		/// current empty length; bodySize from the buffer sizes the copy, so buf must hold 12 +
		/// bodySize bytes.
		/// </summary>
		public override void SetBytes(byte[] buf)
		{
			h_psize = BitConverter.ToUInt16(buf, 0);
			h_cmd = BitConverter.ToUInt16(buf, 2);
			h_sequenceNum = BitConverter.ToUInt32(buf, 4);
			game = BitConverter.ToUInt16(buf, 8);
			bodySize = BitConverter.ToUInt16(buf, 10);
			body = new byte[bodySize];
			System.Buffer.BlockCopy(buf, 12, body, 0, bodySize);
		}

		public byte[] GetBody()
		{
			return body;
		}

		public int GetBodySize()
		{
			return bodySize;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SessionKeyPacket : MsgBase
	{
		public ushort len;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] keyBlob = new byte[4];

		public SessionKeyPacket()
		{
			h_cmd = (ushort)CCommand.CommonCommand.SESSION_KEY_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SystemMessagePacket : MsgBase
	{
		/// <summary>
		/// 256 ushort slots take 512 bytes, making the packet 520 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MESSAGE)]
		public ushort[] message = new ushort[WSTR_MESSAGE];

		public SystemMessagePacket()
		{
			h_cmd = (ushort)CCommand.CommonCommand.SYSTEM_MESSAGE;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ResultFail : MsgBase
	{
		/// <summary>
		/// 12 bytes in all; the constructor leaves h_cmd at 0.
		/// </summary>
		public uint errorCode;

		public ResultFail()
		{
			SetSize();
		}
	}
}
