using System;
using Xunit;

public class KnowledgeTypeTests {
	// The importers read knowledge names from the flowcharts' text and parse them into KnowledgeType.
	[Fact]
	public void RestartKnowledgeNamesParseToTheirValues() {
		Assert.Equal(KnowledgeType.RestartDay, Enum.Parse<KnowledgeType>("RestartDay"));
		Assert.False(Enum.TryParse<KnowledgeType>("NoSuchKnowledge", out _));
	}
}
