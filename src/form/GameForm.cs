using System;
using bririlin.unity.ui;
using data;
using main;

namespace form
{
	/// <summary>The game map. The # key opens the debug menu.</summary>
	public class GameForm : MyFormBase
	{
		public java.util.Vector villagers_ = new java.util.Vector();
		public Image offscreen_;

		public GameForm() : base(1)
		{
		}

		public override bool Init()
		{
			base.Init();
			ResetOffscreen();
			return true;
		}

		public override bool Update()
		{
			base.Update();
			if (Canvas.GetInstance().CheckKeyPulse(1 << 11))
			{
				return Push(new DebugForm());
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			g.DrawImage(offscreen_, 0, 0, 255, 0, 0, 0);
		}

		/// <summary>Redraws the map, one chip image a cell; cells of territories not open are darkened.</summary>
		public void ResetOffscreen()
		{
			AppData apdat = AppData.GetInstance();
			game.Map map = apdat.map_;
			offscreen_ = new Image(view_.GetGameWidth(), view_.GetGameHeight(), 0);
			Graphics g = new Graphics(offscreen_);
			for (int y = 0; y < map.cells_.Length; y++)
			{
				for (int x = 0; x < map.cells_[y].Length; x++)
				{
					g.DrawImage(apdat.resChip_.img[map.cells_[y][x].GetModelId()], x * 16, y * 16, 255, 0, 0, 0);
					if (!map.IsOpen(x, y))
					{
						g.SetColor(unchecked((int)0xA0000000));
						g.FillRect(x * 16, y * 16, 16, 16);
					}
				}
			}
		}

		/// <summary>Adds the character to the villagers once and makes it appear (state 1). The two
		/// options are the callers'; this form has no use for them.</summary>
		public void AppearNewVillager(Character chara, bool option1, bool option2)
		{
			if (!villagers_.Contains(chara))
				villagers_.AddElement(chara);
			chara.ChangeState(1);
		}
	}
}
