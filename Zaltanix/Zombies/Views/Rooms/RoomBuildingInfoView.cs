/*
 * Shows construction progress for a room. For the player's own rooms it enables a canvas with a
 * remaining-time label and a fill bar, which Update refreshes every updateCycle seconds. For any
 * room it parents a pooled building asset, chosen by room size, under a pivot lowered by room
 * height. Clean stops the timer and returns the asset to its pool.
 */
using System;
using Zaltanix.Core.Systems.Localization;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Systems.Rooms;
using Zaltanix.Zombies.Utils.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Zenject;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.Views.Rooms
{
	public class RoomBuildingInfoView : View<RoomModel>
	{
		public TextMeshProUGUI	RemainingTimeLabel;
		public Image			TimeFilledImage;
		public Transform		BuildingAssetPivot;
		public Vector3			PivotLocalPosition;

		[Range(0f, 1f)]
		public float			updateCycle;

		[Inject] private RoomSystem	_roomsSystem;

		[Inject(Id = "RoomBuildingAssetPool")]
		private PoolByType _roomBuildingAssetPool;

		[Inject(Id = "player")]
		private Faction	_playerFaction;

		public Canvas	ContentCanvas;

		private bool	_isTicking;
		private float	_timeElapsed;
		private float	_totalBuildingTime;

		private GameObject _buildingAsset;

		protected override void Show(RoomModel model)
		{
			if (_playerFaction == model.Faction)
			{
				ContentCanvas.enabled = true;
				// Progress is measured against the build duration of the next level, Level + 1.
				_totalBuildingTime = model.Building.GetBuildDuration(model.Level + 1);
				_timeElapsed = 0;
				TimeFilledImage.fillAmount = 0;
				RemainingTimeLabel.text = _roomsSystem.FormatBuildingTime(_roomsSystem.CalculateBuildRemainingTime(Model.Id, Model.Level + 1));
				_isTicking = true;
			}
			else
			{
				ContentCanvas.enabled = false;
			}

			string name;
			if (model.Template.type.Equals("orchard"))
				name = "orchard";
			else
				name = model.Width + "x" + model.Height;

			_buildingAsset = _roomBuildingAssetPool.Provide(name);
			_buildingAsset.transform.SetParent(BuildingAssetPivot);
			_buildingAsset.transform.localPosition = Vector3.zero;

			// The pivot drops 3.5 units for each height cell beyond the first: Height 3 gives y =
			// -7, and Height 1 gives 0.
			PivotLocalPosition.y = (model.Height - 1) * -3.5f;
			BuildingAssetPivot.localPosition = PivotLocalPosition;
		}

		public override void Clean()
		{
			_isTicking = false;
			_totalBuildingTime = 0;

			_roomBuildingAssetPool.Free(_buildingAsset);
			_buildingAsset = null;

			base.Clean();
		}

		/// <summary>
		/// Adds frame time until updateCycle is reached, then refreshes the label and fill and
		/// resets the counter. The fill is 1 minus remaining over total, so 30 left of 120 gives
		/// 0.75. Ticking stops once the remaining time reaches zero.
		/// </summary>
		private void Update()
		{
			if (_isTicking)
			{
				if (_timeElapsed >= updateCycle)
				{
					int remainingTime = _roomsSystem.CalculateBuildRemainingTime(Model.Id, Model.Level + 1);
					RemainingTimeLabel.text = _roomsSystem.FormatBuildingTime(remainingTime);

					TimeFilledImage.fillAmount = 1 - remainingTime / _totalBuildingTime;
					_timeElapsed = 0;
					if (remainingTime <= 0)
					{
						_isTicking = false;
					}
				}
				else
				{
					_timeElapsed += Time.deltaTime;
				}
			}
		}
	}
}
