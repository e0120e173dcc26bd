// Stand-in (not the real server's database): keeps a player's base score (CPlayerInfo.BaseScoreEx) in standin.json as
// the client's own packet bytes (CPacket.Serialize), base64, since the record has no JSON form of its own.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

public class CStandInBaseScoreConverter : JsonConverter<CPlayerInfo.BaseScoreEx>
{
	public override CPlayerInfo.BaseScoreEx Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		CPlayerInfo.BaseScoreEx score = new CPlayerInfo.BaseScoreEx(0);
		CPacket.Deserialize(reader.GetBytesFromBase64(), 0, score);
		return score;
	}

	public override void Write(Utf8JsonWriter writer, CPlayerInfo.BaseScoreEx value, JsonSerializerOptions options)
	{
		writer.WriteBase64StringValue(CPacket.Serialize(value));
	}
}
