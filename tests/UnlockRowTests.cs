/*
 * Tests unlock rows 6 to 12, the rows shown only with Config.PTW, and the map rules. Each Run(n)
 * presses Down n times from the current row and then selects, and the asserts read AppData and the
 * map.
 */
using bririlin.common.cfg;
using data;
using Xunit;

public class UnlockRowTests : Harness
{
	[Fact]
	public void ReferenceAllShowsEveryCharacterInUse()
	{
		Run(6);
		// Characters with type_ -1 stay at state 0, and all others become 1.
		Assert.All(apdat_.characters_, c => Assert.Equal(c.type_ == -1 ? 0 : 1, c.state_));
		Assert.Equal("参照ALL", menu_.text_);
	}

	[Fact]
	public void BuildAllUnlocksFlag2048ModelsAndStocksFlag128Ones()
	{
		Run(7);
		// Models 52 to 54 are unlocked and 55 is not. Only 53 is stocked with 99.
		Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { apdat_.chipModels_[52].state_, apdat_.chipModels_[53].state_, apdat_.chipModels_[54].state_, apdat_.chipModels_[55].state_ });
		Assert.Equal(99, apdat_.chipModels_[53].haveNum_);
		Assert.Equal(0, apdat_.chipModels_[52].haveNum_);
	}

	[Fact]
	public void ItemAllShowsUnseenItemsAndStocksEvery()
	{
		Run(8);
		Assert.Equal(3, apdat_.itemData_[0].state_);
		Assert.Equal(1, apdat_.itemData_[7].state_);
		Assert.All(apdat_.itemData_, item => Assert.Equal(99, item.stock_));
	}

	[Fact]
	public void LordAllShowsLordsAndRebuildsRoads()
	{
		Run(9);
		Assert.Equal(new[] { 2, 1, 1, 1 }, System.Array.ConvertAll(apdat_.lordData_, l => l.state_));
		Assert.Equal(5, apdat_.worldMapRoads_.Size());
	}

	[Fact]
	public void TerritoryAllClearsRebuildsRegistersAndOpensEveryClosedTerritory()
	{
		game.Map map = apdat_.map_;
		// Cells are 16 pixels square and indexed [y][x], so cell [6][1] centres at (24, 104) in
		// the offscreen image. Its colour is kept to show that the map is redrawn.
		int cell = apdat_.frmGame_.offscreen_.bitmap_.GetPixel(1 * 16 + 8, 6 * 16 + 8).ToArgb();
		Run(10);
		Assert.Equal(0, map.cells_[6][1].GetModelId());
		Assert.Equal(51, map.cells_[6][2].GetModelId());
		Assert.Equal(51, map.cells_[2][10].GetModelId());
		Assert.Equal(105, map.cells_[7][4].GetModelId());
		Assert.Single(map.modelTable_[105]);
		Assert.Empty(map.modelTable_[56]);
		Assert.Single(map.modelTable_[52]);
		Assert.Equal(2, map.modelTypeTable_[8].Size());
		Assert.Equal(new[] { 1, 1, 1 }, new[] { apdat_.chipModels_[52].state_, apdat_.chipModels_[53].state_, apdat_.chipModels_[54].state_ });
		// Events 148 and 149 run once each, and the message for 148 is queued with its fields
		// filled.
		Assert.Equal(1, apdat_.eventNum_[148]);
		Assert.Equal(1, apdat_.eventNum_[149]);
		Assert.Equal("畑が完成。小麦を作れます。", apdat_.popupMessages_[0]);
		Assert.Equal(new[] { 2, 3, 2, 2, 2 }, System.Array.ConvertAll(apdat_.territoryData_, t => t.state_));
		// The cost of cell [6][1] goes from -1 on a fresh map to 1.
		Assert.Equal(1, map.cost_[6][1]);
		Assert.NotEqual(cell, apdat_.frmGame_.offscreen_.bitmap_.GetPixel(1 * 16 + 8, 6 * 16 + 8).ToArgb());
	}

	[Fact]
	public void TrainingGroundPutsTheImperialLordOnTheWorldMap()
	{
		Run(11);
		Assert.Equal(3, apdat_.worldMapLord_[6][3]);
		Assert.Equal(1, apdat_.lordImperial_.state_);
		Assert.Equal(1, apdat_.eventNum_[157]);
		Assert.Equal(3, apdat_.worldMapRoads_.Size());
	}

	[Fact]
	public void QuickIntroOpensTerritoriesTwoToFourAndBringsVillagers()
	{
		// A pending delay event is queued first to check that row 12 clears it.
		apdat_.delayEvents_.AddElement(1);
		Run(12);
		Assert.Equal(0, apdat_.delayEvents_.Size());
		Assert.Equal(new[] { 2, 3, 2, 2, 2 }, System.Array.ConvertAll(apdat_.territoryData_, t => t.state_));
		Assert.Equal(new object[] { apdat_.characters_[4], apdat_.characters_[5] }, apdat_.frmGame_.villagers_.ToArray());
		Assert.Equal(new[] { 1, 1, 1 }, new[] { apdat_.eventNum_[139], apdat_.eventNum_[140], apdat_.eventNum_[132] });
		Assert.Equal(0x7d, apdat_.save_.ints[11]);
		Assert.Equal(105, apdat_.map_.cells_[7][4].GetModelId());
		Assert.Equal("迅速导入", menu_.text_);
	}

	[Fact]
	public void PtwRowsKeepTheValueInRangeAndRunEvents200To206()
	{
		// PTW is static, so the finally block turns it off again for later tests.
		Config.PTW = true;
		try
		{
			Press(Down, 4);
			Press(Left);
			// From row 4 the value ends at 1 after Left and caps at 99 after 100 Rights. Run(1)
			// then selects row 5.
			Assert.Equal(1, apdat_.save_.ints[40]);
			Press(Right, 100);
			Assert.Equal(99, apdat_.save_.ints[40]);
			Run(1);
			// The segment covers events 199 to 207, so a 0 at both ends confirms that only 200 to
			// 206 ran.
			Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 1, 1, 0 }, new System.ArraySegment<int>(apdat_.eventNum_, 199, 9));
		}
		finally
		{
			Config.PTW = false;
		}
	}

	[Fact]
	public void MapRulesFindTerritoriesCostRoutesAndJoinShownLords()
	{
		// On a fresh load, with no row run, the map rules alone give these states, costs and the
		// single road from 0 to 1.
		apdat_.map_.UpdateFindTerritory();
		Assert.Equal(new[] { 2, 3, 1, 0, 0 }, System.Array.ConvertAll(apdat_.territoryData_, t => t.state_));
		Assert.Equal(1, apdat_.map_.cost_[2][3]);
		Assert.Equal(-1, apdat_.map_.cost_[6][1]);
		Assert.Equal(new[] { 0, 1 }, (int[])apdat_.worldMapRoads_[0]);
		Assert.Equal(1, apdat_.worldMapRoads_.Size());
	}
}
