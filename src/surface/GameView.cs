using bririlin.unity.surface;
using bririlin.unity.ui;
using main;

namespace surface
{
	/// <summary>
	/// The game area, 240 x 240, and the touch areas that the forms record while drawing. Kind 11
	/// is a tap; kind 12 a scroll bar with option {highest row, page size - 1, ...}.
	/// </summary>
	public class GameView
	{
		static java.util.Vector touches_ = new java.util.Vector();
		static object[] pressed_;

		public int GetGameWidth() { return 240; }
		public int GetGameHeight() { return 240; }

		public static void ClearTouch()
		{
			touches_.RemoveAllElements();
		}

		public static void AddTouch(Graphics g, int kind, int x, int y, int w, int h, int value)
		{
			AddTouch(g, kind, x, y, w, h, value, null);
		}

		public static void AddTouch(Graphics g, int kind, int x, int y, int w, int h, int value, TouchOption option)
		{
			touches_.AddElement(new object[] { new int[] { kind, x, y, w, h, value }, option });
			if (kind == 12)
			{
				int rows = option.values_[0] + 1;
				g.SetColor(64, 64, 64);
				g.FillRect(x, y, w, h);
				g.SetColor(255, 255, 255);
				g.FillRect(x, y + h * FormManager.GetInstance().GetTopForm().GetTouchValue(value, 0) / rows, w, h * (option.values_[1] + 1) / rows);
			}
		}

		/// <summary>
		/// A press (start) or drag at x, y: a press picks the first area under it; a tap area sets
		/// the top form's value, a scroll bar follows the press and the drag.
		/// </summary>
		public static void Touch(int x, int y, bool start)
		{
			if (start)
			{
				pressed_ = null;
				for (int index = 0; index < touches_.Size() && pressed_ == null; index++)
				{
					int[] a = (int[])((object[])touches_.ElementAt(index))[0];
					if (x >= a[1] && x < a[1] + a[3] && y >= a[2] && y < a[2] + a[4])
						pressed_ = (object[])touches_.ElementAt(index);
				}
			}
			if (pressed_ == null)
				return;
			int[] area = (int[])pressed_[0];
			MyFormBase form = FormManager.GetInstance().GetTopForm();
			if (area[0] == 11 && start)
				form.SetTouchValue(area[5], area[5] & 0xFFFF);
			if (area[0] == 12)
			{
				int[] o = ((TouchOption)pressed_[1]).values_;
				int row = (y - area[2]) * (o[0] + 1) / area[4];
				form.SetTouchValue(area[5], AppData.ClampMax(AppData.ClampMin(row, 0), o[0] - o[1]));
			}
		}
	}
}
