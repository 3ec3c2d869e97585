/*
 * Checks the main list's nineteen rows, the funds, year and month rows and their limits, the flag
 * row and the soft keys.
 */
using form;
using Xunit;

public class MenuTests : Harness
{
	[Fact]
	public void ShowsNineteenRowsWithFundsInYenAndDatesPlusOne()
	{
		apdat_.save_.lngs[0] = 1234567;
		apdat_.save_.ints[5] = 2;
		apdat_.save_.ints[6] = 11;
		string[][] text = menu_.GetText();
		Assert.Equal(19, text.Length);
		Assert.Equal("¥1,234,567", text[0][1]);
		// Year and month are stored zero-based: ints[5] 2 shows as 3 and ints[6] 11 as 12.
		Assert.Equal("3 年", text[1][1]);
		Assert.Equal("12 月", text[2][1]);
	}

	[Fact]
	public void UpAndDownWrapAndTheListScrollsToTheSelection()
	{
		// Up on row 0 wraps to row 18 and scrolls the list to 3.
		Press(Up);
		Assert.Equal(18, menu_.GetTouchValue(131072, 0));
		Assert.Equal(3, menu_.GetTouchValue(262144, 0));
		Press(Down);
		Assert.Equal(0, menu_.GetTouchValue(131072, 0));
		Assert.Equal(0, menu_.GetTouchValue(262144, 0));
	}

	[Fact]
	public void FundsYearAndMonthStepAndStayInRange()
	{
		// Funds step by 10000 and stop at 0, and year stops at 0. Month stops at 11 after 13
		// Rights and at 0 after 12 Lefts, rather than wrapping like the row list.
		Press(Left);
		Assert.Equal(0, apdat_.save_.lngs[0]);
		Press(Right, 2);
		Assert.Equal(20000, apdat_.save_.lngs[0]);
		Press(Down);
		Press(Left);
		Assert.Equal(0, apdat_.save_.ints[5]);
		Press(Right);
		Assert.Equal(1, apdat_.save_.ints[5]);
		Press(Down);
		Press(Right, 13);
		Assert.Equal(11, apdat_.save_.ints[6]);
		Press(Left, 12);
		Assert.Equal(0, apdat_.save_.ints[6]);
	}

	[Fact]
	public void FlagRowSetsBothSavesAndShowsItsName()
	{
		Run(3);
		Assert.Equal(0xffff, apdat_.save_.ints[11]);
		Assert.Equal(1, apdat_.sysSave_.ints[11]);
		Assert.Equal("标记ALL", menu_.text_);
		Assert.Equal(18, menu_.wait_);
	}

	[Fact]
	public void BackSoftKeyClosesTheMenuAndSharpOpensItAgain()
	{
		Assert.Equal(new[] { "決定", "戻る", null, null }, Top.softLabel_);
		Press(F2);
		Assert.Same(apdat_.frmGame_, Top);
		Press(Sharp);
		Assert.IsType<DebugForm>(Top);
	}
}
