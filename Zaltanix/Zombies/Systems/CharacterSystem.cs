/*
 * Levels up a character in one pass, in this order. It spends the character's required resources
 * through UserController. It lowers the quantity of the first item in the local player's model
 * whose template matches the character's level-up item, by the number of fragments required. It
 * raises that character's stored level by one and calls onSuccess. The model used is the one
 * injected with id localplayer.
 */
using System;
using System.Linq;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Characters;
using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Zombies.Systems
{
    public class CharacterSystem
    {
        [Inject] private IWarehouse<zaltanix.core.model.character.Character> _characters;
        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;
        [Inject] private UserController _userController;

        public void LevelUp(string characterId, Action onSuccess)
        {
            var character = (Character)_characters.Find(characterId);
            _userController.SpendResource(character.ResourcesTypeRequired, character.ResourcesRequired);
            _gameDynamicModel.items.Values.First(item => item.templateId == character.LevelUpItem).quantity -= character.FragmentsRequired;
            _gameDynamicModel.GetCharacter(characterId).level++;
            onSuccess();
        }
    }
}
