/*
 * Shows a dark-blue title screen and, on a pulse of the select key (bit 1048576), replaces the
 * whole form stack with the game map form kept in AppData.
 */
using System;
using bririlin.unity.ui;
using main;

namespace form
{
	/// <summary>A plain title screen; the select key starts the game map again.</summary>
	public class TitleForm : MyFormBase
	{
		public TitleForm() : base(0)
		{
		}

		public override bool Update()
		{
			base.Update();
			if (Canvas.GetInstance().CheckKeyPulse(1048576))
			{
				// With keep false, every stacked form is finished first, so the map form becomes
				// the only one.
				return FormManager.GetInstance().ChangeCurrentForm(AppData.GetInstance().frmGame_, false);
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			g.SetColor(0, 0, 64);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			g.SetColor(255, 255, 255);
			g.DrawString("タイトル", view_.GetGameWidth() / 2, 90, 2);
			g.DrawString("決定キーで開始", view_.GetGameWidth() / 2, 140, 2);
		}
	}
}
