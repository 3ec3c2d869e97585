using data;
using main;

namespace battle
{
	/// <summary>A character in battle, with its own copy of the equipment.</summary>
	public class Fighter
	{
		public int chara_;
		public int[] equip_;
		public int frame_;
		public int flag_;
		/// <summary>0 stand, 1 sit, 2 ride.</summary>
		public int posture_;
		/// <summary>The ridden pet: x, y, seb, frame, character id.</summary>
		public int[] pet_ = new int[5];

		public Fighter(int side, int chara)
		{
			chara_ = chara;
			equip_ = AppData.ArrayCopy(GetCharacter().equip_);
		}

		public Character GetCharacter()
		{
			return AppData.GetInstance().characters_[chara_];
		}

		public bool Check(int bits)
		{
			return (flag_ & bits) != 0;
		}

		public ItemData GetEquip(int index)
		{
			return equip_[index] != -1 ? AppData.GetInstance().itemData_[equip_[index]] : null;
		}
	}
}
