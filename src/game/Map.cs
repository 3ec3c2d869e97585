using System;
using data;
using java.lang;
using java.util;
using main;
using Newtonsoft.Json;

namespace game
{
	public class Building
	{
		public ChipModel model_;
	}

	/// <summary>One cell of the map: its model, the ground under it and flags (4096 building, 262144 ruin).</summary>
	public class MapChip
	{
		public int xi_;
		public int yi_;
		public short groundModel_;
		public int flag_;
		ChipModel model_;
		Building building_;

		public MapChip(ChipModel model, int ground, int xi, int yi, int flag)
		{
			model_ = model;
			groundModel_ = (short)ground;
			xi_ = xi;
			yi_ = yi;
			flag_ = flag;
			if (Check(4096))
				building_ = new Building { model_ = model };
		}

		public ChipModel GetModel() { return model_; }
		public int GetModelId() { return model_.id_; }
		public bool Check(int bits) { return (flag_ & bits) != 0; }
		public Building GetBuilding() { return building_; }
	}

	/// <summary>
	/// The chip grid, loaded from data.json: ground_ and territory_ hold one digit a cell (a ground
	/// model id and a territory id), chips_ the cells that hold more: {x, y, model, flags}.
	/// </summary>
	public class Map
	{
		public String[] ground_;
		public String[] territory_;
		public int[][] chips_;
		[JsonIgnore] public MapChip[][] cells_;
		[JsonIgnore] public int[][] cost_;
		/// <summary>The registered buildings by model id and by model type.</summary>
		[JsonIgnore] public Vector[] modelTable_;
		[JsonIgnore] public Vector[] modelTypeTable_;
		AppData apdat_;

		public void Load(AppData apdat)
		{
			apdat_ = apdat;
			modelTable_ = new Vector[apdat.chipModels_.Length];
			modelTypeTable_ = new Vector[apdat.chipModels_.Length];
			for (int index = 0; index < modelTable_.Length; index++)
			{
				modelTable_[index] = new Vector();
				modelTypeTable_[index] = new Vector();
			}
			cells_ = JTool.MakeArray<MapChip[][]>(new int[] { ground_.Length, ground_[0].Length });
			cost_ = JTool.MakeArray<int[][]>(new int[] { ground_.Length, ground_[0].Length });
			for (int y = 0; y < cells_.Length; y++)
			{
				for (int x = 0; x < cells_[y].Length; x++)
					cells_[y][x] = new MapChip(apdat.chipModels_[ground_[y][x] - '0'], ground_[y][x] - '0', x, y, 0);
			}
			foreach (int[] c in chips_)
				cells_[c[1]][c[0]] = new MapChip(apdat.chipModels_[c[2]], ground_[c[1]][c[0]] - '0', c[0], c[1], c[3]);
			for (int y = 0; y < cells_.Length; y++)
			{
				for (int x = 0; x < cells_[y].Length; x++)
				{
					GetTerritory(x, y).mapchips_.AddElement(cells_[y][x]);
					if (cells_[y][x].Check(4096) && IsOpen(x, y))
						Register(cells_[y][x].GetBuilding(), true);
				}
			}
			UpdateNeighborRouteCost();
		}

		public TerritoryData GetTerritory(int x, int y)
		{
			return apdat_.territoryData_[territory_[y][x] - '0'];
		}

		public bool IsOpen(int x, int y)
		{
			return GetTerritory(x, y).state_ >= 2;
		}

		void Register(Building building, bool add)
		{
			foreach (Vector table in new Vector[] { modelTable_[building.model_.id_], modelTypeTable_[building.model_.type_] })
			{
				if (add)
					table.AddElement(building);
				else
					table.Remove(building);
			}
		}

		/// <summary>Unregisters the chip's building; the cell gets a plain ground chip.</summary>
		public void Destruct(MapChip chip)
		{
			if (chip.GetBuilding() != null)
				Register(chip.GetBuilding(), false);
			cells_[chip.yi_][chip.xi_] = new MapChip(apdat_.chipModels_[chip.groundModel_], chip.groundModel_, chip.xi_, chip.yi_, 0);
		}

		/// <summary>A new building chip of model in the cell, registered when asked.</summary>
		public void Build(int model, int xi, int yi, bool register)
		{
			MapChip chip = cells_[yi][xi] = new MapChip(apdat_.chipModels_[model], cells_[yi][xi].groundModel_, xi, yi, 4096);
			if (register)
				Register(chip.GetBuilding(), true);
		}

		/// <summary>A territory in state 0 next to one in state 2 is found (state 1).</summary>
		public void UpdateFindTerritory()
		{
			foreach (TerritoryData data in apdat_.territoryData_)
			{
				foreach (int neighbor in data.neighbors_)
				{
					if (data.state_ == 0 && apdat_.territoryData_[neighbor].state_ == 2)
						data.ChangeState(1);
				}
			}
		}

		/// <summary>Each cell costs its model's cost_ in an open territory, -1 elsewhere.</summary>
		public void UpdateNeighborRouteCost()
		{
			for (int y = 0; y < cells_.Length; y++)
			{
				for (int x = 0; x < cells_[y].Length; x++)
					cost_[y][x] = IsOpen(x, y) ? cells_[y][x].GetModel().cost_ : -1;
			}
		}
	}
}
