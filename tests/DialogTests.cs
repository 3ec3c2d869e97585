/*
 * Tests the debug menu's dialog rows (bubbles 14, talks 15, news 16, events 17), the back-to-title
 * row 18 and queued event popups, by pressing keys through the Harness frame loop and reading row
 * labels, the top form or screen pixels.
 */
using System.Linq;
using form;
using Xunit;

public class DialogTests : Harness
{
	/// <summary>
	/// Reads a talk entry's text_ by reflection because talks_ hands entries back as object. The
	/// text is tab-separated, and fields 0, 1 and 3 give the speaker, bubble and line.
	/// </summary>
	string TalkText(int index)
	{
		object talk = menu_.talks_[index];
		return (string)talk.GetType().GetField("text_").GetValue(talk);
	}

	[Fact]
	public void BubbleRowCyclesFifteenBubblesAndDrawsThem()
	{
		// Left on row 14 wraps from 0 to the last bubble, 14 of 15, whose colour is then drawn at
		// (172, 215). Right wraps back to 0, which leaves that pixel white.
		Press(Down, 14);
		Press(Left);
		Assert.Equal("14/15", menu_.GetText()[14][1]);
		Assert.Equal(0xA0FFD0, screen_.bitmap_.GetPixel(172, 215).ToArgb() & 0xFFFFFF);
		Press(Right);
		Assert.Equal("0/15", menu_.GetText()[14][1]);
		Assert.Equal(0xFFFFFF, screen_.bitmap_.GetPixel(172, 215).ToArgb() & 0xFFFFFF);
	}

	[Fact]
	public void TalkRowListsEachLineOnceAndOpensItsDialog()
	{
		Assert.Equal(9, menu_.talks_.Size());
		Assert.Contains("1\t4\t-1\t国境を越えるな。", Enumerable.Range(0, 9).Select(TalkText));
		Press(Down, 15);
		string before = menu_.GetText()[15][1];
		Press(Right);
		// Label numbers are one-based, so the number before the slash minus one indexes talks_.
		int index = int.Parse(menu_.GetText()[15][1].Split('/')[0]) - 1;
		Assert.NotEqual(before, menu_.GetText()[15][1]);
		Press(Select);
		SubForm talk = Assert.IsType<SubForm>(Top);
		string[] st = TalkText(index).Split('\t');
		Assert.Equal(new[] { st[0], st[1], st[3] }, new[] { "" + talk.speaker_, "" + talk.bubble_, talk.text_ });
		Press(Select);
		Assert.Same(menu_, Top);
		Assert.Equal(15, menu_.GetTouchValue(131072, 0));

		// The talk choice outlives the menu: the menu reopened by F2 then Sharp shows the same
		// label.
		string shown = menu_.GetText()[15][1];
		Press(F2);
		Press(Sharp);
		Assert.Equal(shown, ((DebugForm)Top).GetText()[15][1]);
	}

	[Fact]
	public void NewsRowShowsTheChosenTitle()
	{
		Press(Down, 16);
		Press(Right);
		Press(Select);
		int index = int.Parse(menu_.GetText()[16][1].Split('/')[0]) - 1;
		Assert.Equal(apdat_.newsTitles_[index], Assert.IsType<SubForm>(Top).text_);
		Press(F2);
		Assert.Same(menu_, Top);
	}

	[Fact]
	public void EventRowShowsTheChosenMessage()
	{
		Press(Down, 17);
		Press(Left);
		Press(Select);
		int index = int.Parse(menu_.GetText()[17][1].Split('/')[0]) - 1;
		Assert.Equal(apdat_.eventMsgs_[index], Assert.IsType<SubForm>(Top).text_);
	}

	[Fact]
	public void BackToTitleFinishesTheMenuAndTheTitleStartsTheMap()
	{
		apdat_.characters_[0].equip_[0] = -1;
		Run(18);
		Assert.Same(apdat_.frmTitle_, Top);
		Assert.Equal(0, apdat_.characters_[0].equip_[0]);
		Press(Select);
		Assert.Same(apdat_.frmGame_, Top);
	}

	[Fact]
	public void EventMessagesFillTheirFieldsWaitBehindTheMenuAndAreDroppedWithIt()
	{
		// Tab-separated arguments fill {0} and {1}. The message stays queued while the menu is on
		// top and is dropped when it closes.
		apdat_.ExecEvent(148, "畑\t小麦");
		Assert.Equal("畑が完成。小麦を作れます。", apdat_.popupMessages_[0]);
		for (int frame = 0; frame < 61; frame++)
			Frame(0);
		Assert.Equal(1, apdat_.popupMessages_.Size());
		Press(F2);
		Assert.Equal(0, apdat_.popupMessages_.Size());

		apdat_.ExecEvent(149);
		Assert.Equal("{0}が稼働。{1}が届きます。", apdat_.popupMessages_[0]);
		for (int frame = 0; frame < 60; frame++)
			Frame(0);
		Assert.Equal(0, apdat_.popupMessages_.Size());
	}
}
