/*
 * Draws a character's level-up fragment progress as a bar, label and icon. A Character or its
 * static template supplies the owned fragments from the local player's item quantity, the required
 * amount and the maxed state. The private overload stores these values so AddFragments can redraw
 * with a new count. Disabling only hides the frame and keeps the stored values.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Game;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace Zaltanix.Zombies.UI.Widgets {
	public class LevelProgressWidget : MonoBehaviour {
		[SerializeField] private Slider _levelProgressBar;
		[SerializeField] private Image _levelProgressBarForeground;
		[SerializeField] private Image _levelProgressBarBackground;
		[SerializeField]     private Image          _levelProgressIcon;
		[SerializeField]     private TextMeshProUGUI _levelProgressLabel;
		[SerializeField]     private Image          _levelProgressFrame;
		[SerializeField]     private Color          enoughtFragmentsColor;
		[SerializeField]     private Color          maxColor;
		[SerializeField]     private Color          normalBackgroundColor;
		[SerializeField]     private Color          normalForegroundColor;
		[Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;
		private                       int _fragments;
		/// <summary>
		/// Used by AddFragments if it runs before any Enable call.
		/// </summary>
		private                       int _fragmentsRequired = 2;
		private                       bool _isMaxed;

		public void EnableLevelProgressWidget(Character model) {
			if (model != null) {
				// Counts as maxed only when the level equals MaxLevel exactly.
				EnableLevelProgressWidget(_gameDynamicModel.GetItemQuantity(model.LevelUpItem), model.FragmentsRequired, model.Level == model.MaxLevel);
			}
		}

		public void EnableLevelProgressWidget(CharacterStaticModel model) {
			if (model != null) {
				// The template is never treated as maxed and uses the first level_up_quantity
				// entry as its requirement.
				EnableLevelProgressWidget(_gameDynamicModel.GetItemQuantity(model.level_up_item), model.level_up_quantity[0],false);
			}
		}

		public void AddFragments(int fragments) {
			// Adds to the last stored count and redraws with the stored requirement and maxed
			// state.
			_fragments += fragments;
			EnableLevelProgressWidget(_fragments, _fragmentsRequired, _isMaxed);
		}

		private void EnableLevelProgressWidget(int fragments, int fragmentsRequired, bool isMaxed) {
			_fragments   = fragments;
			_fragmentsRequired = fragmentsRequired;
			_isMaxed     = isMaxed;
			_levelProgressFrame.gameObject.SetActive(true);

			// A maxed character shows the plain count in maxColor, a full bar and no icon.
			if (isMaxed) {
				_levelProgressIcon.gameObject.SetActive(false);
				_levelProgressFrame.color = maxColor;
				_levelProgressBarBackground.color = maxColor;
				_levelProgressBarForeground.color = maxColor;
				_levelProgressLabel.text     = fragments.ToDotSeparated("N0");
				_levelProgressBar.value      = 1;
			} else {
				_levelProgressIcon.gameObject.SetActive(true);

				// Reaching the requirement exactly already switches to the "enough" color.
				if (fragments >= fragmentsRequired) {
					_levelProgressIcon.color       = enoughtFragmentsColor;
					_levelProgressBarBackground.color = enoughtFragmentsColor;
					_levelProgressBarForeground.color = enoughtFragmentsColor;
				} else {
					_levelProgressIcon.color       = normalForegroundColor;
					_levelProgressBarBackground.color = normalBackgroundColor;
					_levelProgressBarForeground.color = normalForegroundColor;
				}

				_levelProgressFrame.color = Color.black;
				_levelProgressLabel.text     = fragments.ToDotSeparated("N0") + "/" + fragmentsRequired.ToDotSeparated("N0");
				// Float division: 3 of 4 gives 0.75, and a count above the requirement is clamped
				// by the Slider to its maximum.
				_levelProgressBar.value      = (float) fragments / fragmentsRequired;
			}
		}

		public void DisableLevelProgressWidget() {
			// Only the frame is hidden; the stored values remain for a later AddFragments.
			_levelProgressFrame.gameObject.SetActive(false);
		}
	}
}
