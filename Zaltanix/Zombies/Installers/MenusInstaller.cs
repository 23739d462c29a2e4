/*
 * Binds scene objects from its public fields, which Main fills before the context runs, and then
 * registers its systems and controllers. During its own InstallBindings it resolves the game data,
 * the icon manager, the player faction, the base camp and the character warehouse that earlier
 * installers bound, so it must run after them. It builds the sale, arena, incremental-sale and
 * skill warehouses from the game data. It then creates a Character for each of the player's
 * characters and adds it to the base camp. Last, it binds the filled warehouses together with
 * empty ones for quests, items, inventories and squads.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Funnel;
using Zaltanix.Core.Game.Server.Calls.IncrementalSales;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.Clans.Systems;
using Zaltanix.Frameworks.CombatLog.Systems;
using Zaltanix.Game;
using Zaltanix.Zombies.Calls.BattleService.Calls;
using Zaltanix.Zombies.Controllers.Arena;
using Zaltanix.Zombies.Controllers.Chat;
using Zaltanix.Zombies.Controllers.CombatLog;
using Zaltanix.Zombies.Controllers.Resources;
using Zaltanix.Zombies.Controllers.Tutorial;
using Zaltanix.Zombies.Model.BaseCamps;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Chat;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Sales;
using Zaltanix.Zombies.Model.Skills;
using Zaltanix.Zombies.Model.Squads;
using Zaltanix.Zombies.Settings;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils;
using Zaltanix.Zombies.Utils.Data;
using zaltanix.core.game.chat;
using zaltanix.corebase;
using zaltanix.inapp;
using Zenject;
using CoreCharacter = zaltanix.core.model.character.Character;

namespace Zaltanix.Zombies.Installers
{
    // The menus' systems and controllers, the scene objects they use, and the sales, arenas and characters of the game data.
    public class MenusInstaller : MonoInstaller
    {
        public CameraBoxedZoom mainCamera;
        public Camera uiCamera;
        public SnapshotCamera snapshotCamera;
        public ObjectPool ownChatMessages;
        public ObjectPool otherChatMessages;
        public ObjectPool colorToggles;
        public ObjectPool arenaViews;
        public ObjectPool combatLogEntries;
        public UI.Menus.MainMenu mainMenu;
        public UI.Menus.ChatMenu chatMenu;

        public override void InstallBindings()
        {
            Container.Bind<Kernel>().AsSingle();
            // Both menus are bound as IInitializable, so Zenject calls their Initialize once the
            // container is built, as it does for every IInitializable binding.
            Container.Bind<IInitializable>().FromInstance(mainMenu);
            Container.Bind<IInitializable>().FromInstance(chatMenu);
            Container.Bind<CameraBoxedZoom>().WithId("mainCamera").FromInstance(mainCamera);
            Container.Bind<Camera>().WithId("uiCamera").FromInstance(uiCamera);
            Container.Bind<SnapshotCamera>().FromInstance(snapshotCamera);
            // The ObjectPool bindings differ only by id, so each consumer must inject with the
            // exact id used here.
            Container.Bind<ObjectPool>().WithId("own").FromInstance(ownChatMessages);
            Container.Bind<ObjectPool>().WithId("other").FromInstance(otherChatMessages);
            Container.Bind<ObjectPool>().WithId("colorTooglePool").FromInstance(colorToggles);
            Container.Bind<ObjectPool>().WithId("arenas").FromInstance(arenaViews);
            Container.Bind<ObjectPool>().WithId("combatLogEntries").FromInstance(combatLogEntries);

            Container.Bind<ZombiesGameSettings>().AsSingle();
            // FromMethod resolves the IconManager bound in GameInstaller whenever IAssetProvider
            // is asked for, so both types lead to that single instance.
            Container.Bind<IAssetProvider>().FromMethod(c => c.Resolve<IconManager>());
            Container.Bind<IFunnelSystem>().FromInstance(new FunnelSystem());
            Container.BindInterfacesTo<SalesSystem>().AsSingle();
            Container.Bind<ResourcesController>().AsSingle();
            Container.Bind<CharacterSystem>().AsSingle();
            // The tutorial controller is constructed with the same id it is bound under.
            Container.Bind<TutorialController>().WithId("tutorial_PVP").FromInstance(new TutorialController("tutorial_PVP"));
            Container.BindInterfacesAndSelfTo<ArenaController>().AsSingle();
            Container.Bind<ICombatLogSystem>().To<CombatLogSystem>().AsSingle();
            Container.Bind<CombatLogEntryController>().AsSingle();
            Container.Bind<ClanSystem>().AsSingle();
            Container.Bind<ChatController>().AsSingle();
            Container.Bind<ChatSettings>().AsSingle();
            Container.Bind<ChatMessageFactory>().AsSingle();
            Container.Bind<ChatMessagesController>().AsSingle();
            // A factory binding, so CallPurchaseIncrementalSale instances are created on demand
            // through its Factory type.
            Container.BindFactory<CallPurchaseIncrementalSale, CallPurchaseIncrementalSale.Factory>();
            // Transient: each resolve makes a new call object, and likewise a new Inventory.
            Container.Bind<CallAddToActives>().AsTransient();
            Container.Bind<Inventory>().AsTransient();

            // Resolving inside InstallBindings works only because RoomsInstaller, earlier in the
            // installer list, has already bound the game data.
            var templates = Container.Resolve<GameStaticModel>();
            var player = Container.ResolveId<GameDynamicModel>("localplayer");

            var sales = new Warehouse<ISale>();
            // Each sale template is linked to its in-app product and its featured character before
            // it is registered under its Id.
            foreach (Sale sale in templates.sales.Values)
            {
                sale.InApp = templates.GetInApp(sale.InAppId);
                sale.FeaturedCharacter = templates.GetCharacter(sale.featured_character);
                // The spin image is looked up only when a name is given; a null or empty name
                // leaves it unset.
                if (!string.IsNullOrEmpty(sale.FeaturedSpinImageName))
                    sale.FeaturedSpinImage = Container.Resolve<IconManager>().Get(sale.FeaturedSpinImageName);
                sales.Register(sale.Id, sale);
            }

            var arenas = new Warehouse<Arena>();
            foreach (Arena arena in templates.arenas.Values)
                arenas.Register(arena.id, arena);

            var incrementalSales = new Warehouse<IIncrementalSale>();
            // GameData.json is loaded and parsed again here, as a JObject. The incremental sales
            // and skills under templates are each read as a string-keyed dictionary, and only the
            // values are registered, each under its own Id.
            JObject data = JObject.Parse(Main.LoadText("GameData.json").text);
            foreach (var sale in data["templates"]["incremental_sales"].ToObject<Dictionary<string, IncrementalSale>>().Values)
                incrementalSales.Register(sale.Id, sale);

            var skills = new Warehouse<Skill>();
            foreach (Skill skill in data["templates"]["skills"].ToObject<Dictionary<string, Skill>>().Values)
                skills.Register(skill.Id, skill);
            // Bound before the characters loop. The character warehouse made by RoomsInstaller
            // looks up IWarehouse<Skill> in the container inside its callback, so this binding has
            // to exist whenever that callback runs.
            Container.Bind<IWarehouse<Skill>>().FromInstance(skills);

            var characters = Container.Resolve<IWarehouse<CoreCharacter>>();
            var faction = Container.ResolveId<Faction>("player");
            // Each player character becomes a Character built from its template, its own data and
            // the leveling table, placed in the player faction, and registered under its id.
            foreach (CharacterDynamicModel character in player.characters.Values)
            {
                characters.RegisterAndResolve(character.id, new Character(templates.GetCharacter(character.templateId), character, templates.GetLeveling(), null) { Faction = faction });
                // The base camp gets the entry found back in the warehouse by the same id, cast to
                // Character.
                Container.Resolve<BaseCamp>().Characters.Add((Character)characters.Find(character.id));
            }

            // The built warehouses are bound only now, after they are filled; quests, items,
            // inventories and squads start empty.
            Container.Bind<IWarehouse<ISale>>().FromInstance(sales);
            Container.Bind<IWarehouse<Arena>>().FromInstance(arenas);
            Container.Bind<IWarehouse<QuestGroup>>().FromInstance(new Warehouse<QuestGroup>());
            Container.Bind<IWarehouse<IIncrementalSale>>().FromInstance(incrementalSales);
            Container.Bind<IWarehouse<Item>>().FromInstance(new Warehouse<Item>());
            Container.Bind<IWarehouse<Inventory>>().FromInstance(new Warehouse<Inventory>());
            Container.Bind<IWarehouse<Squad>>().FromInstance(new Warehouse<Squad>());
        }
    }
}
