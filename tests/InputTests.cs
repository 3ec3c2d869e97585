/*
 * Touch and key-repeat tests. Each GameView.Touch is followed by a Frame so the menu sees it.
 */
using surface;
using Xunit;

public class InputTests : Harness
{
	[Fact]
	public void TappingARowSelectsIt()
	{
		Frame(0);
		// Rows are 14 pixels tall from y 10, so y 84 falls inside row 5.
		GameView.Touch(100, 10 + 5 * 14 + 4, true);
		Frame(0);
		Assert.Equal(5, menu_.GetTouchValue(131072, 0));
	}

	[Fact]
	public void PressingAndDraggingTheScrollBarScrollsTheList()
	{
		Press(Down, 8);
		GameView.Touch(233, 220, true);
		Frame(0);
		Assert.Equal(3, menu_.GetTouchValue(262144, 0));
		Assert.Equal(0x808080 - 0x404040, screen_.bitmap_.GetPixel(233, 5).ToArgb() & 0xFFFFFF);
		GameView.Touch(100, 1, false);
		Frame(0);
		Assert.Equal(0, menu_.GetTouchValue(262144, 0));
		Assert.Equal(0xFFFFFF, screen_.bitmap_.GetPixel(233, 5).ToArgb() & 0xFFFFFF);
	}

	[Fact]
	public void HeldKeysRepeatAndAKeyHeldWhenTheMenuOpensWaitsForRelease()
	{
		// Held for 13 frames, Right repeats on frames 1, 10 and 13, giving three 10000 steps. A
		// Right still held when Sharp reopens the menu is ignored until it is released.
		for (int frame = 0; frame < 13; frame++)
			Frame(Right);
		Assert.Equal(30000, apdat_.save_.lngs[0]);
		Press(F2);
		Frame(Sharp | Right);
		for (int frame = 0; frame < 12; frame++)
			Frame(Right);
		Assert.Equal(30000, apdat_.save_.lngs[0]);
		Frame(0);
		Press(Right);
		Assert.Equal(40000, apdat_.save_.lngs[0]);
	}
}
