/*
 * Checks that bot difficulty shows as its whole tens: 9 reads LVL 0, 99 reads LVL 9 and 100 reads
 * LVL 10.
 */
using WandWars;
using Xunit;

namespace WandWars.Tests
{
	public class RulesTests
	{
		[Fact]
		public void DifficultyStringCountsTensUpToTen()
		{
			Assert.Equal("LVL 0", CharacterSelectionConfig.GetDifficultyString(9));
			Assert.Equal("LVL 9", CharacterSelectionConfig.GetDifficultyString(99));
			Assert.Equal("LVL 10", CharacterSelectionConfig.GetDifficultyString(100));
		}
	}
}
