using System;
using bririlin.unity.ui;
using main;
using Newtonsoft.Json;

namespace data
{
	/// <summary>Shared by the data tables: the id is the row's index, set at load.</summary>
	public class BaseData
	{
		public int id_;
		public String name_;
		public int type_;
		public int state_;
		public int flag_;

		public void ChangeState(int state)
		{
			state_ = state;
		}

		public bool Check(int bits)
		{
			return (flag_ & bits) != 0;
		}
	}

	/// <summary>Type -1 is an empty slot, type 3 a beast. equip_ holds item ids or -1: weapon,
	/// head, body, special.</summary>
	public class Character : BaseData
	{
		/// <summary>The characters of each series, in id order, built at load.</summary>
		public static Character[][] seriesTable_;

		public int head_;
		public int gender_;
		public int[] body_;
		public int[] equip_ = { -1, -1, -1, -1 };
		public int[] equipImages_;
		public int ratioValue_;
		public int[] status_ = new int[1];
		public int soldierType_;
		public int motionType_;
		public int series_;
		public String[] specialExecTalkText_;
		public int specialExecTalkType_;
		public String[] specialEmployTalkText_;
		public int specialEmployTalkType_;
		public String[] specialComeTalkText_;
		public int specialComeTalkType_;
		/// <summary>The images of sprite parts 1 to 9, from equipImages_.</summary>
		[JsonIgnore] public Image[] renderImages_ = new Image[9];

		public int GetStatus(int index) { return status_[index]; }
		public int GetSoldierType() { return soldierType_; }
		public int GetMotionType() { return motionType_; }

		/// <summary>The item in equipment slot index, or null.</summary>
		public ItemData GetEquipItem(int index)
		{
			return equip_[index] != -1 ? AppData.GetInstance().itemData_[equip_[index]] : null;
		}

		public int GetArmsType()
		{
			return GetEquipItem(0) != null ? GetEquipItem(0).armsType_ : 0;
		}

		/// <summary>The character named by the special item's pet_, or null.</summary>
		public Character GetPet()
		{
			ItemData item = GetEquipItem(3);
			return item != null && item.pet_ != -1 ? AppData.GetInstance().characters_[item.pet_] : null;
		}

		/// <summary>True when the weapon is carried on the back (item flag 1).</summary>
		public bool CheckBackArms()
		{
			return GetEquipItem(0) != null && GetEquipItem(0).Check(1);
		}

		public void UpdateRenderInfo()
		{
			AppData apdat = AppData.GetInstance();
			for (int index = 0; index < renderImages_.Length; index++)
			{
				int image = equipImages_ != null && index < equipImages_.Length ? equipImages_[index] : -1;
				renderImages_[index] = image != -1 ? apdat.resBody_.img[apdat.equipImageData_[image].image_] : null;
			}
		}
	}

	/// <summary>Types 0 to 3 are equipment for that position.</summary>
	public class ItemData : BaseData
	{
		public int stock_;
		public int shot_ = -1;
		public int length_;
		public int armsType_;
		public int pet_ = -1;
		public int seb_ = -1;

		public int GetEquipPosition()
		{
			return type_ >= 0 && type_ <= 3 ? type_ : -1;
		}
	}

	public class LordData : BaseData
	{
		public int[] position_;
		public int[] appearPosition_;
		public int[] roads_ = new int[0];
		public String[][] specialTalkText_;
		public int[] specialTalkChara_;
		public int[] specialTalkType_;
		public int[][] joinCharacters_;
		public int[] soldiersChara_;
		public int[] soldiersRatio_;

		public int[] GetAppearPosition() { return appearPosition_; }
	}

	/// <summary>State 2 and 3 are open; 1 found; 0 unknown.</summary>
	public class TerritoryData : BaseData
	{
		/// <summary>The territory's cells, filled when the map loads.</summary>
		[JsonIgnore] public java.util.Vector mapchips_ = new java.util.Vector();
		public int[][] execsScript_ = new int[0][];
		public int[] neighbors_ = new int[0];
	}

	/// <summary>data_[0] is the item a building makes; cost_ the route cost of its cell.</summary>
	public class ChipModel : BaseData
	{
		public int haveNum_;
		public int[] data_;
		public int cost_;
	}

	public class EventData : BaseData
	{
		public int[][] execsScript_ = new int[0][];
		public int msg_;
	}

	/// <summary>motions_[motion type][0 normal, 1 battle].</summary>
	public class MotionSetData : BaseData
	{
		public MotionData[][] motions_;
	}

	/// <summary>Each array has one entry per posture: 0 stand, 1 sit, 2 ride.</summary>
	public class MotionData
	{
		public int seb_;
		public int[] motionMaxFrame_;
		public int[] motionSpeed_;
		public int wait_;
		public int[][] frames_;
		public int effectSeb_;
		public int[] effectSpeed_;
		public int[][][] effectFrames_;
	}

	public class FlightData : BaseData
	{
		public int speed_;
		public int sebR_;
		public int image_;
	}

	/// <summary>image_ is an image of the body resources.</summary>
	public class EquipImageData : BaseData
	{
		public int resource_;
		public bool replace_;
		public String tag_;
		public int image_;
	}

	public class SaveData
	{
		public int[] ints = new int[64];
		public long[] lngs = new long[8];
	}
}
