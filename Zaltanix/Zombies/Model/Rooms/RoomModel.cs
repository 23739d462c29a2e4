/*
 * Runtime room that joins a static template and per-instance data with a building, its
 * improvements and the characters assigned to it. The factory builds the subclass by template type
 * and injects the warehouses. Building must then be set, by SetBuildingTemplate or by a warehouse
 * match in ResolveReferences, before anything reads Level or the slot counts. Improvements are
 * tracked twice: in slots sized by the template's improvement list and in a position grid twice
 * the room's size, filled by RegisterImprovement and PlaceImprovement. Sectors are built lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Model.Rooms.Sectors;
using Zenject;
using CoreCharacter = zaltanix.core.model.character.Character;

namespace Zaltanix.Zombies.Model.Rooms
{
    public class RoomModel : IFactionRelated
    {
        public class Factory : PlaceholderFactory<RoomStaticModel, RoomDynamicModel, RoomModel>
        {
            /// <summary>
            /// Container.Inject fills the [Inject] warehouse fields; a room made with new has them
            /// null until it is injected.
            /// </summary>
            public override RoomModel Create(RoomStaticModel template, RoomDynamicModel data)
            {
                RoomModel room = New(template, data);
                Container.Inject(room);
                return room;
            }

            /// <summary>
            /// Switches on template.type; unmatched types give a plain RoomModel.
            /// </summary>
            private static RoomModel New(RoomStaticModel template, RoomDynamicModel data)
            {
                switch (template.type)
                {
                    case "headquarters": return new Headquarters(template, data);
                    case "junkyard": return new Junkyard(template, data);
                    case "orchard": return new Orchard(template, data);
                    case "machinegun_room": return new MachineGunRoom(template, data);
                    case "flame_room": return new FlameRoom(template, data);
                    case "fake_warehouse": return new FakeWarehouse(template, data);
                    case "exterior_wall": return new ExteriorWall(template, data);
                    default: return new RoomModel(template, data);
                }
            }
        }

        public class CopyFactory : PlaceholderFactory<RoomModel, RoomModel>
        {
        }

        [Inject] private IWarehouse<Building> _buildings;
        [Inject] private IWarehouse<RoomImprovement> _improvements;
        [Inject] private IWarehouse<CoreCharacter> _characters;

        private Sector[,] _sectors;
        /// <summary>
        /// Caps GetWorker's index; it stays 0 until ResolveReferences or ResizeWorkersSlots sets
        /// it.
        /// </summary>
        private int _workerSlots;
        private int _fighterSlots;

        public bool hasBeenPlundered;

        public RoomModel(RoomStaticModel template, RoomDynamicModel data)
        {
            Template = template;
            Data = data;
            // One slot per entry in template.improvements; RegisterAvailableImprovement treats
            // slot i as the preferred slot for the template id at position i.
            Improvements = new RoomImprovement[template.improvements.Length];
            // The grid is doubled on both axes: a 3x1 room gets a 6x2 grid.
            ImprovementsGrid = new RoomImprovement[Width * 2, Height * 2];
        }

        public string Id => Data.id;
        public RoomStaticModel Template { get; }
        public RoomDynamicModel Data { get; }
        public Building Building { get; private set; }
        public int Level => Building.Data.level;
        public int X { get => Data.x; set => Data.x = value; }
        public int Y { get => Data.y; set => Data.y = value; }
        public int Width => Template.width;
        public int Height => Template.height;
        public Faction Faction { get; set; }
        public RoomImprovement MainImprovement { get; private set; }
        public RoomImprovement[] Improvements { get; }
        public RoomImprovement[,] ImprovementsGrid { get; }
        public IEnumerable<string> InitialImprovements => Template.initial_improvements;
        /// <summary>
        /// Re-queries the warehouse on every read and keeps only Character objects whose
        /// AssignedRoom is this same instance.
        /// </summary>
        public IEnumerable<Character> Characters => _characters.OfType<Character>().Where(c => c.AssignedRoom == this);
        public int FighterSlotsCount => BuildingStaticModel.At(Building.Template.fighter_slots, Level);
        public int WorkerSlotsCount => BuildingStaticModel.At(Building.Template.worker_slots, Level);
        public int WorkersCount => _workerSlots;

        public void SetBuildingTemplate(BuildingStaticModel template)
        {
            // Uses a building already in the warehouse if one is found; otherwise it creates one
            // from the given template with the room's saved building id and level.
            Building = _buildings.Find(Data.building_id) ?? new Building(template, new BuildingDynamicModel { id = Data.building_id, templateId = template.id, level = Data.level });
        }

        public void ResolveReferences()
        {
            // A warehouse match replaces Building; otherwise the one SetBuildingTemplate set is
            // kept. It must be non-null here because Level reads Building.Data.
            Building = _buildings.Find(Data.building_id) ?? Building;
            Data.level = Level;
            // If an improvement's saved Index is out of range, or its slot holds a different
            // improvement, the loop skips it: it is neither placed nor considered for main.
            foreach (RoomImprovement improvement in _improvements.Where(i => i.RoomId == Id))
            {
                if (!RegisterImprovement(improvement, improvement.Index))
                    continue;
                PlaceImprovement(improvement);
                // A saved main_improvement id match always wins, even over an earlier pick.
                // Otherwise the first improvement whose template matches Template.main_improvement
                // is chosen. && binds before ||.
                if (improvement.Id == Data.main_improvement || MainImprovement == null && improvement.TemplateId == Template.main_improvement)
                    SetMainImprovement(improvement);
            }

            // The slot counts come from the building template at the current level, so they
            // refresh only when this method runs.
            ResizeWorkersSlots(WorkerSlotsCount);
            ResizeFightersSlots(FighterSlotsCount);
        }

        public bool RegisterImprovement(RoomImprovement improvement, int index)
        {
            // This accepts an in-range index whose slot is empty or already holds this same
            // improvement, so registering again does no harm. Example: with 3 slots, index 3 or -1
            // returns false.
            if (index < 0 || index >= Improvements.Length || Improvements[index] != null && Improvements[index] != improvement)
                return false;
            Improvements[index] = improvement;
            improvement.Index = index;
            return true;
        }

        public void RegisterAvailableImprovement(RoomImprovement improvement)
        {
            int index = IndexOfImprovement(improvement.TemplateId);
            // If no slot lists this template id, or that slot is taken, it falls back to the first
            // empty slot. With every slot full, the index is -1, which RegisterImprovement
            // rejects, so nothing happens.
            if (index < 0 || Improvements[index] != null)
                index = Array.IndexOf(Improvements, null);
            RegisterImprovement(improvement, index);
        }

        public void PlaceImprovement(RoomImprovement improvement)
        {
            // Coordinates outside the grid, including the default -1, leave it unplaced; an
            // existing occupant of the cell is overwritten.
            if (InGrid(improvement.X, improvement.Y))
                ImprovementsGrid[improvement.X, improvement.Y] = improvement;
        }

        public void SetMainImprovement(RoomImprovement improvement)
        {
            MainImprovement = improvement;
            Data.main_improvement = improvement.Id;
        }

        public RoomImprovement GetImprovement(int x, int y) => InGrid(x, y) ? ImprovementsGrid[x, y] : null;

        public RoomImprovement GetImprovement(string templateId) => Improvements.FirstOrDefault(i => i != null && i.TemplateId == templateId);

        /// <summary>
        /// Clears only grid cells; the improvement keeps its slot in Improvements and stays
        /// MainImprovement if it was one.
        /// </summary>
        public void RemoveImprovement(RoomImprovement improvement)
        {
            for (int x = 0; x < ImprovementsGrid.GetLength(0); x++)
            for (int y = 0; y < ImprovementsGrid.GetLength(1); y++)
                if (ImprovementsGrid[x, y] == improvement)
                    ImprovementsGrid[x, y] = null;
        }

        public void RemoveImprovement(int x, int y)
        {
            if (InGrid(x, y))
                ImprovementsGrid[x, y] = null;
        }

        public bool HasImprovement(RoomImprovement improvement) => Improvements.Contains(improvement);

        public int IndexOfImprovement(string templateId) => Array.IndexOf(Template.improvements, templateId);

        public int GetImprovementIndexByTemplateId(string templateId) => IndexOfImprovement(templateId);

        /// <summary>
        /// The first call builds Width by Height sectors, each with an id of the form room id, x
        /// and z joined by underscores. Example: room r1 gives r1_2_0 at (2, 0). This array is not
        /// doubled like the grid, and an out-of-range index throws.
        /// </summary>
        public Sector GetSector(int x, int z)
        {
            if (_sectors == null)
            {
                _sectors = new Sector[Width, Height];
                for (int i = 0; i < Width; i++)
                for (int j = 0; j < Height; j++)
                    _sectors[i, j] = new Sector(Id + "_" + i + "_" + j);
            }

            return _sectors[x, z];
        }

        public void ResizeFightersSlots(int count) => _fighterSlots = count;

        public void ResizeWorkersSlots(int count) => _workerSlots = count;

        /// <summary>
        /// Returns null unless index is below the worker slot count; otherwise the index-th
        /// Worker-role character assigned here, or null if fewer exist. Example: 2 slots and 1
        /// worker gives that worker at 0 and null at 1.
        /// </summary>
        public Character GetWorker(int index) => index < _workerSlots ? Characters.Where(c => c.Role == CharacterStaticModel.ERole.Worker).ElementAtOrDefault(index) : null;

        public string GetProducedResourceId() => Building.Template.produced_resource;

        public string GetProducedResourceId(int level) => GetProducedResourceId();

        private bool InGrid(int x, int y) => x >= 0 && y >= 0 && x < ImprovementsGrid.GetLength(0) && y < ImprovementsGrid.GetLength(1);
    }
}
