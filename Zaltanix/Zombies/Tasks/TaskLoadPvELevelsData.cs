/*
 * Builds Level and Chapter models from two JSON text assets, registers them in their warehouses
 * and completes within DoStart. Each asset is deserialized as a map from id to static model, and
 * each map key becomes the built model's Id. Levels are loaded before chapters.
 */
using System.Collections.Generic;
using zaltanix.json;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Zombies.Model.PvE;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskLoadPvELevelsData : Task
    {
        public TextAsset chaptersJson;
        public TextAsset levelsJson;
        
        [Inject] private IJsonSystem _json;
        [Inject] private IWarehouse<Level> _levelsWarehouse;
        [Inject] private IWarehouse<Chapter> _chaptersWarehouse;

        protected override void DoStart()
        {
            var levelsStaticData =
                _json.DeserializeObject<IDictionary<string, LevelStaticModel>>(levelsJson.text);
            // An empty levels map registers nothing and the method moves on to chapters.
            foreach (var pair in levelsStaticData)
            {
                var level = new Level(pair.Value);
                level.Id = pair.Key;
                // Each level is registered and resolved at once, one by one.
                _levelsWarehouse.RegisterAndResolve(level.Id, level);
            }

            var chaptersStaticData =
                _json.DeserializeObject<IDictionary<string, ChapterStaticModel>>(chaptersJson.text);
            foreach (var pair in chaptersStaticData)
            {
                var chapter = new Chapter(pair.Value);
                chapter.Id = pair.Key;
                // Chapters are only registered inside the loop. ResolvePending after the loop then
                // handles them together, once every chapter is in the warehouse.
                _chaptersWarehouse.Register(chapter.Id, chapter);
            }

            _chaptersWarehouse.ResolvePending();
            Complete();
        }
    }
}
