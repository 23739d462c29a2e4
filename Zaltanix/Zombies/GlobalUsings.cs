global using CharacterDynamicModel = zaltanix.core.model.character.CharacterDynamicModel;
