using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;

namespace form
{
	/// <summary>
	/// A dialog over the current form: a talk, a news title or an event message. The select key or
	/// a soft key closes it. Dialogs are not main windows.
	/// </summary>
	public class SubForm : MyFormBase
	{
		public int speaker_ = -1;
		public int bubble_ = -1;
		public String text_;

		public SubForm() : base(7)
		{
		}

		/// <summary>text is "speaker\tbubble\t-1\tline"; a speaker under 0 has no name or figure.</summary>
		public static SubForm MakeTalkForm(String text, String arg)
		{
			String[] st = StringUtil.Split(text, "\t");
			return new SubForm { speaker_ = int.Parse(st[0]), bubble_ = int.Parse(st[1]), text_ = AppData.FillFields(st[3], arg) };
		}

		public static SubForm MakeNews(int index, String arg)
		{
			return new SubForm { text_ = AppData.FillFields(AppData.GetInstance().newsTitles_[index], arg) };
		}

		public static SubForm MakeEvent(String msg, String arg)
		{
			return new SubForm { text_ = AppData.FillFields(msg, arg) };
		}

		public override bool Init()
		{
			base.Init();
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[2], null, null);
			return true;
		}

		public override bool CheckMainWindow()
		{
			return false;
		}

		public override bool Update()
		{
			base.Update();
			AppData apdat = AppData.GetInstance();
			if (Canvas.GetInstance().CheckKeyPulse(1048576) || apdat.IsPushSoftLabel(0) || apdat.IsPushSoftLabel(2))
			{
				return FormManager.GetInstance().Pop();
			}
			return true;
		}

		/// <summary>The bubble above the box, the speaker's figure and name, and the text, 14 characters a line.</summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			AppData apdat = AppData.GetInstance();
			g.SetColor(0, 0, 96);
			g.FillRect(8, 150, view_.GetGameWidth() - 16, 80);
			if (bubble_ >= 0)
			{
				apdat.DrawFukidashiOrigin(g, 120, 127, bubble_, 0);
				apdat.DrawFukidashi(g, 120, 110, bubble_, 0);
			}
			g.SetColor(255, 255, 255);
			int x = 20;
			if (speaker_ >= 0)
			{
				apdat.DrawHuman(g, 18, 176, 3, 0, speaker_, 0, -1, -1);
				g.DrawString(apdat.characters_[speaker_].name_, 14, 154);
				x = 60;
			}
			for (int index = 0; index * 14 < text_.Length; index++)
				g.DrawString(text_.Substring(index * 14, Math.Min(14, text_.Length - index * 14)), x, 174 + index * 16);
		}
	}
}
