/*
 * Tests the preview pages opened from rows 4, 5 and 13, and AppData's body-frame, motion and
 * equipment-seb lookups. Field reads the menu's private state by reflection.
 */
using battle;
using data;
using Xunit;

public class PreviewTests : Harness
{
	[Fact]
	public void CharacterPreviewCyclesTheCharactersInUse()
	{
		Run(4);
		// From character 0, Left wraps to 4, and two Rights pass 0 to reach 1. F2 then sets state_
		// back to 0.
		Press(Left);
		Assert.Equal(4, Field<int>("chara_"));
		Press(Right, 2);
		Assert.Equal(1, Field<int>("chara_"));
		Press(F2);
		Assert.Equal(0, Field<int>("state_"));
	}

	[Fact]
	public void HeadAndBodyPreviewDrawsTheBodiesOfTheHeadsGenderWithIt()
	{
		Run(5);
		// Two Lefts from head index 0 wrap through 4 to 3, whose head is 1.
		Assert.Equal(new[] { 4, 0, 2, 1, 3 }, System.Array.ConvertAll(Field<int[][]>("headList_"), h => h[0]));
		Press(Left, 2);
		Assert.Equal(3, Field<int>("headIndex_"));
		// Head 1 is a woman's: bodies 48 (hers), 49 (unused) and 51 are drawn, eight a row.
		int[] colors = { 0xF0C0A0, 0xC09070, 0xF0D0B0, 0x808080 };
		for (int x = 0; x < colors.Length; x++)
			Assert.Equal(colors[x], screen_.bitmap_.GetPixel(23 + x * 29, 80).ToArgb() & 0xFFFFFF);
		Assert.Equal(0xE8B890, screen_.bitmap_.GetPixel(28, 60).ToArgb() & 0xFFFFFF);
	}

	[Fact]
	public void ActionPreviewRidesChangesEquipmentFiresAndRestoresOnClose()
	{
		// Right picks a ride, giving posture 2. Removing slot 3 clears it on both the fighter and
		// character 1 and drops the posture to 0.
		Run(13);
		Press(Right);
		Fighter fighter = Field<Fighter>("actionFighter_");
		Assert.Equal(2, fighter.posture_);
		Assert.Equal(3, fighter.pet_[4]);
		Press(Down, 4);
		Press(Left);
		Assert.Equal(-1, fighter.equip_[3]);
		Assert.Equal(-1, apdat_.characters_[1].equip_[3]);
		Assert.Equal(0, fighter.posture_);

		// The bow's attack: an arrow flies and is gone past x 260; the motion's effect shows.
		Press(Down, 4);
		Press(Right, 2);
		Press(Select);
		// The flight and effect lists are sampled every frame because both are empty again before
		// the 60 frames end.
		bool flew = false, effect = false;
		for (int frame = 0; frame < 60; frame++)
		{
			Frame(0);
			flew |= menu_.flight_.Size() > 0;
			effect |= menu_.effect_.Size() > 0;
		}
		Assert.True(flew && effect);
		Assert.Equal(0, menu_.flight_.Size());
		Assert.True(fighter.Check(1));

		// Closing the preview and the menu puts 4 back into character 1's slot 3.
		Press(F2, 2);
		Assert.Equal(new[] { 1, -1, -1, 4 }, apdat_.characters_[1].equip_);
	}

	[Fact]
	public void StructurePageChangesTheHeadAndImagesAndTheCharacterKeepsThem()
	{
		Run(13);
		Press(Right);
		Assert.Equal(new[] { "切替", "戻る", null, null }, Top.softLabel_);
		Press(F1);
		Press(Right);
		Assert.Equal(2, apdat_.characters_[1].head_);
		Press(Down, 6);
		Press(Right);
		Character chara = apdat_.characters_[1];
		Assert.Equal(new[] { 2, 4, -1, -1, -1, 5 }, chara.equipImages_);
		Assert.Same(apdat_.resBody_.img[24], chara.renderImages_[5]);
		// After switching pages with F1, the row 6 structure choice is still 1.
		Press(F1);
		Press(Right);
		Press(Left);
		Assert.Equal(1, Field<int[]>("actionStructIndex_")[6]);
	}

	[Fact]
	public void BodyFramesMotionsAndEquipSebFollowTheData()
	{
		Character chara = apdat_.characters_[0];
		// The character overloads can differ from the plain lookup: body 3 at frame 8 gives 0
		// plain but 1 with character 0.
		Assert.Equal(new[] { 1, 0 }, new[] { apdat_.GetBodyFrame(3, 4), apdat_.GetBodyFrame(3, 8) });
		Assert.Equal(new[] { 1, 0, 2 }, new[] { apdat_.GetBodyFrame(chara, 3, 8, false, 0), apdat_.GetBodyFrame(chara, 3, 16, false, 0), apdat_.GetBodyFrame(chara, 3, 8, false, 1) });
		Assert.Null(apdat_.GetMotion(apdat_.characters_[3], 19, false));
		Assert.Null(apdat_.GetMotion(chara, 11, false));
		Assert.NotNull(apdat_.GetMotion(chara, 11, true));
		Assert.Equal(26, apdat_.GetEquipSeb(chara, 26));
		apdat_.itemData_[0].seb_ = 30;
		Assert.Equal(30, apdat_.GetEquipSeb(chara, 26));
	}
}
