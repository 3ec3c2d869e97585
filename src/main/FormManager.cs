using System;
using bririlin.unity.ui;
using surface;

namespace main
{
	/// <summary>
	/// The stack of forms. Only the top form is updated; every form is drawn, bottom to top.
	/// </summary>
	public class FormManager
	{
		static FormManager instance_ = new FormManager();
		java.util.Vector forms_ = new java.util.Vector();
		int popupFrame_;

		public static FormManager GetInstance()
		{
			return instance_;
		}

		public MyFormBase GetTopForm()
		{
			return (MyFormBase)forms_.ElementAt(forms_.Size() - 1);
		}

		public bool Push(MyFormBase form)
		{
			form.Init();
			forms_.AddElement(form);
			return true;
		}

		public bool Pop()
		{
			GetTopForm().Finish();
			forms_.RemoveElementAt(forms_.Size() - 1);
			return GetTopForm().Resume();
		}

		/// <summary>
		/// Without keep, every form on the stack is finished, top first, and form becomes the only
		/// one; with keep, form is pushed.
		/// </summary>
		public bool ChangeCurrentForm(MyFormBase form, bool keep)
		{
			if (!keep)
			{
				for (int index = forms_.Size() - 1; index >= 0; index--)
					((MyFormBase)forms_.ElementAt(index)).Finish();
				forms_.RemoveAllElements();
			}
			return Push(form);
		}

		public bool Update()
		{
			return GetTopForm().Update();
		}

		/// <summary>
		/// The soft-label bar goes under the game area. A popup message shows over a main window for
		/// 60 frames, then the next one.
		/// </summary>
		public void Draw(Graphics g)
		{
			GameView.ClearTouch();
			for (int index = 0; index < forms_.Size(); index++)
				((MyFormBase)forms_.ElementAt(index)).Draw(g);

			MyFormBase top = GetTopForm();
			int y = top.view_.GetGameHeight();
			g.SetColor(0, 0, 80);
			g.FillRect(0, y, top.view_.GetGameWidth(), 16);
			g.SetColor(255, 255, 255);
			for (int index = 0; index < top.softLabel_.Length; index++)
			{
				if (top.softLabel_[index] != null)
					g.DrawString(top.softLabel_[index], 30 + index * 60, y + 1, 2);
			}

			java.util.Vector popups = AppData.GetInstance().popupMessages_;
			if (top.CheckMainWindow() && popups.Size() > 0)
			{
				g.SetColor(0, 0, 0);
				g.FillRect(4, y / 2 - 12, top.view_.GetGameWidth() - 8, 24);
				g.SetColor(255, 255, 0);
				g.DrawString((String)popups.ElementAt(0), 8, y / 2 - 7);
				if (++popupFrame_ >= 60)
				{
					popups.RemoveElementAt(0);
					popupFrame_ = 0;
				}
			}
		}
	}
}
