using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts' readers over MiniXml, and CQuadGroup's alignment over the GUI quad library.
// runs the game: never beside another test that runs it (the engine stand-in is static) or its server stand-ins
[Collection("Servers")]
public class PluginTests
{
	// An atlas description in the old form that CBaseNode.readXml rewrites: a first line, an unclosed <head>,
	// <info> ahead of <body>. Nodes 0-9 are digits 10 px wide, node 10 is 40 px wide, node 11 is 24 px wide.
	static string Atlas()
	{
		string text = "<?xml version=\"1.0\" encoding=\"euc-kr\"?>\r\n<head version=\"1\">\r\n<info sx=\"128\" sy=\"64\" image=\"test\"/>\r\n<body>\r\n";
		for (int i = 0; i < 10; i++)
			text += "<node x=\"" + (i * 10) + "\" y=\"0\" sx=\"10\" sy=\"16\"/>\r\n";
		return text + "<node x=\"0\" y=\"16\" sx=\"40\" sy=\"16\"/>\r\n<node y=\"16\" x=\"40\" sy=\"16\" sx=\"24\"/>\r\n</body>\r\n";
	}

	[Fact]
	public void StringTableReadsTheLanguageAttributeOfStringtableEntries()
	{
		MiniXml doc = new MiniXml();
		doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<other><string name=\"ST_X\" eng=\"x\"/></other>\r\n"
			+ "<stringtable>\r\n<string name=\"ST_A\" jap=\"j\" eng=\"a\\nb\"/>\r\n<string jap=\"k\" name=\"ST_B\"/>\r\n</stringtable>");
		Dictionary<string, string> dic = new Dictionary<string, string>();

		Assert.True(CStringTable.readXml(doc, "eng", dic));
		Assert.Equal("a\nb", dic["ST_A"]);
		Assert.Equal("", dic["ST_B"]);
		Assert.False(dic.ContainsKey("ST_X"));
	}

	[Fact]
	public void BaseNodeReadsTheRewrittenAtlasAndRejectsMalformedText()
	{
		CBaseNode nodes = new CBaseNode();

		Assert.True(nodes.readXml(Atlas()));
		Assert.Equal(12, nodes.GetNodeCount());
		CBaseNode.node_s node = nodes.GetNode(11);
		Assert.Equal(new[] { 40, 32, 24, 16 }, new[] { node.u, node.v, node.sx, node.sy });

		Assert.False(nodes.readXml("first line\r\n<info sx=\"8\" sy=\"8\"/><body><node x=\"1\"></body>"));
		Assert.Equal(0, nodes.GetNodeCount());
	}

	// The result title row of CUiResult: a quad, a number and a quad in one group, centred on x 480.
	[Fact]
	public void QuadGroupCentresARowAndKeepsParentedDigitsRelative()
	{
		GameObject go = new GameObject("uiTest");
		GUIQuadMgr quadMgr = (GUIQuadMgr)go.AddComponent(typeof(GUIQuadMgr));
		CUiBase ui = (CUiBase)go.AddComponent(typeof(CUiBase));
		ui.init(null, quadMgr);
		((CBaseNode)typeof(CUiBase).GetField("mNodes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ui)).readXml(Atlas());
		ui.reserveGroup(1);

		GUIQuadObj title = ui.addUi(10, 0, 0, 30);
		CQuadGroup group = ui.readyNumber(0, 0);
		int x = group.addNumber(12, new Vector2(title.Width, 30), 0, CQuadGroup.ALIGN.LEFT);
		GUIQuadObj game = ui.addUi(11, 0, x, 30);
		group.alignUi(new Vector2(480, 30), CQuadGroup.ALIGN.CENTER);

		// 40 + 10 + 10 + 24 = 84 wide, so the row starts at 438
		Assert.Equal(60, x);
		Assert.Equal(new Vector2(438, 30), title.Location);
		Assert.Equal(new Vector2(478, 30), group.getUi(1).Location);
		Assert.Equal(new Vector2(10, 0), group.getUi(2).Location);
		Assert.Equal(new Vector2(498, 30), game.Location);
		Object.Destroy(go);
	}
}
