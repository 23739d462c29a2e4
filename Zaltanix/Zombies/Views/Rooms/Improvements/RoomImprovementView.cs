/*
 * Drives a room improvement inside a base-camp room. Show gathers child components, resets health
 * to capacity, wires the AI, sight and status callbacks, sets facing and visibility, and hooks the
 * grid drag; Clean undoes those hooks. The player moves an improvement through Select, the drag
 * callbacks and Deselect: these take it out of the room model, check each hovered cell with
 * IsValidPosition, and then place it at the dropped cell or back at its original one. Towers find
 * targets through SightOnAttack, which starts an AI attack whose PerformAttack and
 * ResumeAfterAttack callbacks fire and then either chain another attack or stop. Health events
 * arriving on the component's message bus show damage numbers and call Kill on death.
 */
using Zaltanix.Zombies.Utils.Behaviours;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltanix.Assets.Zaltanix.Zombies.Utils.Behaviours;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Behaviours;
using Zaltanix.Zombies.Controllers.BaseCamps;
using Zaltanix.Zombies.Controllers.Characters;
using Zaltanix.Zombies.Controllers.Rooms;
using Zaltanix.Zombies.Controllers.Rooms.Improvements;
using Zaltanix.Zombies.Gameplay.Items.Weapons;
using Zaltanix.Zombies.Messages.Combat;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Model.ResourceDefinition;
using Zaltanix.Zombies.Model.Rooms;
using Zenject;
using Zaltanix.Zombies.Model.Rooms.Improvements;
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.SoundEffect;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Input;
using Zaltanix.Zombies.Utils.SpatialHashing;
using UnityEngine;
using ISelectable = Zaltanix.Zombies.Utils.Behaviours.Rooms.ISelectable;
using Zaltanix.Zombies.Gameplay;

namespace Zaltanix.Zombies.Views.Rooms.Improvements
{
    /// <summary>
    /// Implements ITargeteable so AI and sight code can treat a placed improvement as a target with
    /// position, faction, health and room grid coordinates.
    /// </summary>
    public class RoomImprovementView : View<RoomImprovement>, ITargeteable
    {
        /// <summary>
        /// Select raises this with the view after the improvement has been lifted out of the room
        /// model; OnDeselect fires at the end of Deselect.
        /// </summary>
        public Action<RoomImprovementView> OnSelect;
        public Action OnDeselect;

        public StatusEffectLogic StatusEffect { get; private set; }
        public Health Health { get; private set; }
        public Vector3 Position => transform.position;
        public Faction Faction => Model.Faction;
        public bool IsVisible { get; private set; }
        /// <summary>
        /// Grid coordinates of the owning room, copied from the room model in Show. They are not
        /// the improvement's cell inside that room.
        /// </summary>
        public int RoomGridX { get; private set; }
        public int RoomGridY { get; private set; }
        public ETargeteableType TargeteableType { get; private set; }
        public SightLogic SightLogic { get; private set; }
        public bool IsPositionValid { get; private set; }
        public bool IsSelected { get; private set; }
        public AIEntityController AiController { get; private set; }
        public Weapon Weapon { get; private set; }

        /// <summary>
        /// When set, Show picks a projectile tag by template name and attacks go through the legacy
        /// AI path. Otherwise Show looks up a child Weapon instead.
        /// </summary>
        [SerializeField] private bool _useLegacyAttackLogic;

        [Header("References")]
        [SerializeField] private BoxCollider _coreCollider;
        /// <summary>
        /// Holds the visible parts. LookLeft and LookRight turn and shift this container, and the
        /// renderers are gathered from it.
        /// </summary>
        [SerializeField] private Transform _improvementContainer;

        [Inject] protected RoomImprovementsController roomImprovementController;
        [Inject] protected BaseCampController baseCampController;
        [Inject] protected CharactersController charactersController;
        [Inject] protected RoomController roomsController;
        [Inject] protected OneShotFXSystem fxSystem;

        [Inject(Id = "player")] private Faction _playerFaction;

        [Header("Parameters")]
        [SerializeField] private float _horizontalOffset = 0.25f;
        [SerializeField] private float _rotateButtonBottomOffset = 2.0f;
        [SerializeField] private float _rotateButtonTopOffset = -0.5f;
        private float _obstacleDetectionLapse = 0.07f;

        protected RoomView roomView;
        private SnappedDragOverGrid _snappedDrag;
        /// <summary>
        /// Cell the improvement sat on before the current drag. Deselect falls back to it when the
        /// drop cell is invalid.
        /// </summary>
        private Vector2 _originalGridPosition;
        private Renderer[] _renderers;
        private Tween _materialTween;
        private float _currentObstacleDetectionLapse;

        private Vector3 _lookingAtVector;

        /// <summary>
        /// True keeps a tower chaining attacks in ResumeAfterAttack; false makes it stop looking
        /// and drop its collider after one attack. Subclasses set it before calling the base Show.
        /// </summary>
        protected bool attackAsCycle;
        private ISelectable[] _selectables;
        private IStateValidable[] _stateValidables;
        private IDisposable _damageReceivedSubscription;
        private Animator _animator;

        /// <summary>
        /// Guards the health bus subscriptions, so repeated Show calls do not subscribe twice and
        /// Clean unsubscribes only once.
        /// </summary>
        private bool _isSubscribed;
        /// <summary>
        /// Set by any drag move and reset by MakeMovable, so OnDragEnd can tell a real drag from a
        /// plain click.
        /// </summary>
        private bool _positionChanged;
        /// <summary>
        /// Facing used by Rotate. It follows the last LookLeft or LookRight call, not
        /// Model.Orientation.
        /// </summary>
        private bool _lookingRight;

        [Inject(Id = "number_displayer")] private ObjectPool _numberDisplayerPool;
        [Inject] private IColorLibrary _colorLibrary;

        protected override void Show(RoomImprovement model)
        {
            _animator = GetComponentInChildren<Animator>();

            roomView = baseCampController.GetRoomInBaseById(Model.RoomId);

            _snappedDrag = gameObject.GetComponent<SnappedDragOverGrid>();
            _snappedDrag.enabled = false;
            _selectables = GetComponentsInChildren<ISelectable>();
            _stateValidables = GetComponentsInChildren<IStateValidable>();

            // Components are looked up only while unset, so a view shown again reuses them.
            // StatusEffect callbacks are therefore registered only the first time.
            if (Health == null)
            {
                Health = GetComponentInChildren<Health>(true);
            }

            if (StatusEffect == null)
            {
                StatusEffect = GetComponentInChildren<StatusEffectLogic>();
                StatusEffect.Initialize(OnStatusGiven, OnStatusRemoved);
            }

            if (SightLogic == null)
            {
                SightLogic = GetComponentInChildren<SightLogic>(true);
            }
            
            // Each Show restores full health in the model before Health is initialized and bound
            // to it.
            model.HealthPoints = model.HealthPointsCapacity;
            Health.Initialize();
            Health.BindTo(model);
            
            string bulletDirectionTag = string.Empty;

            // Legacy mode maps the template name to a projectile tag: "grenade_launcher" gives
            // "Grenade", and unknown names fall back to "Bullet". In the other mode the tag stays
            // empty.
            if (_useLegacyAttackLogic)
            {
                switch (Model.Template.name)
                {
                    case "cannon":
                        bulletDirectionTag = "Cannon";
                        break;
                    case "machinegun":
                        bulletDirectionTag = "Bullet";
                        break;
                    case "grenade_launcher":
                        bulletDirectionTag = "Grenade";
                        break;
                    default:
                        bulletDirectionTag = "Bullet";
                        break;
                }
            }
            else
            {
                Weapon = GetComponentInChildren<Weapon>();
            }

            // Builds a layer bit mask from layer names; a name on layer 9, for instance, adds bit
            // 1 << 9 = 512. Sight and attack both use this mask to filter what they detect.
            string[] tagsToDetect = { "CharacterBody" };
            int tagMask = 0;

            foreach (string aTag in tagsToDetect)
            {
                tagMask |= 1 << LayerMask.NameToLayer(aTag);
            }

            if (AiController == null)
            {
                AiController = GetComponentInChildren<AIEntityController>();
            }

            // Every improvement gets its AI initialized. Only towers also get a behaviour tree,
            // attack timing, range and damage for the current level, and a sight range whose
            // callback is SightOnAttack.
            AiController.Initialize(this, SightLogic);

            if (Model.Type == RoomImprovement.EImprovementType.TOWER)
            {
                AiController.EnableBehaviourTree();
                AiController.InitializeAttack(Model.GetAttackDuration(Model.Level), Model.GetRangeOfAttack(Model.Level), attackAsCycle, tagMask, bulletDirectionTag, Model.Faction, Model.GetDamage(Model.Level).Amount, PerformAttack, ResumeAfterAttack);
                SightLogic.Initialize(Model.GetRangeOfSight(Model.Level), tagMask, SightOnAttack);
            }

            // Crates keep their default facing. Other improvements turn to the stored orientation,
            // and None leaves them as they are.
            if (!model.Template.id.Equals("materialCrate") && !model.Template.id.Equals("fakeCrate"))
            {
                switch (model.Orientation)
                {
                    case RoomImprovement.EOrientation.Left:
                        LookLeft();
                        break;
                    case RoomImprovement.EOrientation.Right:
                        LookRight();
                        break;
                }
            }
            

            _originalGridPosition = new Vector2(model.X, model.Y);
            IsPositionValid = true;
            // The core collider stays off until EnableCollisions is called.
            _coreCollider.enabled = false;

            // Drag snapping uses half a sector as one cell, so a sector of (4, 2) gives cells of 2
            // by 1, bounded by the room's width and height.
            Vector2 cellDimensions = roomsController.SectorDimensions * 0.5f;
            _snappedDrag.Initialize(roomView.mouseToGrid, cellDimensions.x, cellDimensions.y, roomView.Model.Width, roomView.Model.Height);
            _snappedDrag.OnPositionChanged += OnPositionChange;
            _snappedDrag.OnDragEnd += OnDragEnd;

            _renderers = _improvementContainer.GetComponentsInChildren<Renderer>(true);

            RoomGridX = roomView.Model.X;
            RoomGridY = roomView.Model.Y;
            TargeteableType = ETargeteableType.RoomImprovement;
            IsVisible = true;

            // Improvements stay hidden, with sight off, while the camp is in the Deploy or Battle
            // state, and are shown in any other state.
            if(baseCampController.View.statesController.CurrentStateId != "Deploy" && baseCampController.View.statesController.CurrentStateId != "Battle")
            {
                MakeVisible();
            }
            else
            {
                MakeInvisible();
            }

            if(!_isSubscribed)
            {
                Health.MessageBus.Subscribe<Health.DamagedEvent>(OnDamagaReceivedEvent);
                Health.MessageBus.Subscribe<Health.DeathEvent>(OnDeathEvent);
                _isSubscribed = true;
            }
        }

        /// <summary>
        /// Unhooks the drag, sight and health bus handlers and unbinds health before the base
        /// cleanup. Components cached in Show stay set for the next Show.
        /// </summary>
        public override void Clean()
        {
            _snappedDrag.OnPositionChanged -= OnPositionChange;
            _snappedDrag.OnDragEnd -= OnDragEnd;
            if (SightLogic != null)
            {
                SightLogic.Clean();
            }
            _selectables = null;

            if (_isSubscribed)
            {
                Health.MessageBus.UnSubscribe<Health.DamagedEvent>(OnDamagaReceivedEvent);
                Health.MessageBus.UnSubscribe<Health.DeathEvent>(OnDeathEvent);
                _isSubscribed = false;
            }

            Health.Unbind();

            base.Clean();
        }

        public void EnableCollisions()
        {
            _coreCollider.enabled = true;
        }

        public void DisableCollisions()
        {
            _coreCollider.enabled = false;
        }

        public virtual void MakeVisible()
        {
            IsVisible = true;

            if(SightLogic != null)
            {
                SightLogic.ToggleLooking(true);
            }
        }

        public virtual void MakeInvisible()
        {
            IsVisible = false;

            if (SightLogic != null)
            {
                SightLogic.ToggleLooking(false);
            }
        }

        /// <summary>
        /// Each snapped move revalidates the hovered cell and updates the valid or invalid visuals.
        /// </summary>
        private void OnPositionChange(Vector2 gridPosition)
        {
            CheckPosition(gridPosition);
            _positionChanged = true;
        }

        /// <summary>
        /// Dropping on a valid cell after a real drag commits the move through Deselect. An invalid
        /// drop, or a drop with no movement, keeps the improvement selected.
        /// </summary>
        private void OnDragEnd(Vector2 gridPosition)
        {
            if (_positionChanged && IsValidPosition(roomView.Model, (int)gridPosition.x, (int)gridPosition.y))
            {
                Deselect();
            }
        }

        public void MakeMovable()
        {
            _positionChanged = false;
            _snappedDrag.enabled = true;
        }

        public void MakeStatic()
        {
            _snappedDrag.enabled = false;
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        /// <summary>
        /// Converts a grid cell to a world position on the room's floor or ceiling according to
        /// Model.Position. Any other position leaves the transform unchanged.
        /// </summary>
        public void SetPivotPosition(Vector2 gridPosition)
        {
            switch (Model.Position)
            {
                case RoomImprovement.EPosition.Ground:
                    SetPosition(roomView.GridToGroundPosition(gridPosition));
                    break;
                case RoomImprovement.EPosition.Ceiling:
                    SetPosition(roomView.GridToCeilingPosition(gridPosition));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A cell is allowed only when no other improvement occupies it (this improvement's own Id
        /// is ignored) and its row matches the mount. Ground needs row 0 and ceiling needs the top
        /// row Height - 1, e.g. row 2 in a room 3 high; any other mount is rejected.
        /// </summary>
        public bool IsValidPosition(RoomModel room, int x, int y)
        {
            RoomImprovement improv = room.GetImprovement(x, y);
            if (improv != null && improv.Id != Model.Id)
            {
                return false;
            }

            switch (Model.Position)
            {
                case RoomImprovement.EPosition.Ground:
                    return y == 0;
                case RoomImprovement.EPosition.Ceiling:
                    return y == room.Height - 1;
                default:
                    return false;
            }
        }

        private void CheckPosition(Vector2 gridPosition)
        {
            int x = (int)gridPosition.x;
            int y = (int)gridPosition.y;
            bool isValid = IsValidPosition(roomView.Model, x, y);
            IsPositionValid = isValid;
            UpdatePositionValidationVisualFeedback(IsPositionValid);
        }

        /// <summary>
        /// Applies the valid or invalid look to every child IStateValidable.
        /// </summary>
        public void UpdatePositionValidationVisualFeedback(bool isValid)
        {
            foreach (IStateValidable stateValidable in _stateValidables)
            {
                if(isValid)
                {
                    stateValidable.AsValid();
                }
                else
                {
                    stateValidable.AsInvalid();
                }
            }
        }

        public bool HasOrientation()
        {
            return Model.Orientation != RoomImprovement.EOrientation.None;
        }

        /// <summary>
        /// Flips facing visually without writing Model.Orientation. OnRotateButtonClick is the path
        /// that also updates the model.
        /// </summary>
        public void Rotate()
        {
            if (_lookingRight)
            {
                LookLeft();
            }
            else
            {
                LookRight();
            }
        }

        /// <summary>
        /// Turns the container 180 degrees around Y and shifts it to +_horizontalOffset, both eased
        /// over 0.25 seconds. LookRight mirrors this with 0 degrees and -_horizontalOffset.
        /// </summary>
        public void LookLeft()
        {
            Vector3 localPosition = _improvementContainer.localPosition;
            localPosition.x = _horizontalOffset;

            _improvementContainer.DORotate(new Vector3(0, 180, 0), 0.25f).SetEase(Ease.InSine);
            _improvementContainer.DOLocalMove(localPosition, 0.25f).SetEase(Ease.InSine);
            _lookingRight = false;
        }

        public void LookRight()
        {
            Vector3 localPosition = _improvementContainer.localPosition;
            localPosition.x = -_horizontalOffset;

            _improvementContainer.DORotate(new Vector3(0, 0, 0), 0.25f).SetEase(Ease.InSine);
            _improvementContainer.DOLocalMove(localPosition, 0.25f).SetEase(Ease.InSine);

            _lookingRight = true;
        }

        /// <summary>
        /// Lifts the improvement out of the room model so its own cell does not count as occupied
        /// while dragging. It also records the starting cell, enables dragging and shows the valid
        /// look on all selectables.
        /// </summary>
        public void Select()
        {
            MakeMovable();
            IsSelected = true;
            _originalGridPosition = new Vector2(Model.X, Model.Y);
            roomView.Model.RemoveImprovement(Model);
            foreach (ISelectable aSelectable in _selectables)
            {
                aSelectable.Select();
            }

            UpdatePositionValidationVisualFeedback(true);

            OnSelect?.Invoke(this);
        }

        /// <summary>
        /// On a valid position, the rounded grid cell under the transform becomes the model's new X
        /// and Y, the original cell is cleared, and the model is placed and snapped there.
        /// Otherwise the model, whose X and Y were not changed, goes back to the original cell.
        /// Either way dragging ends and OnDeselect fires.
        /// </summary>
        public void Deselect()
        {
            if (IsPositionValid)
            {
                _snappedDrag.enabled = false;
                Vector2 gridPosition = _snappedDrag.MouseToGrid.ConvertToGridPositionRounded(transform.position);
                Model.X = (int)gridPosition.x;
                Model.Y = (int)gridPosition.y;
                roomView.Model.RemoveImprovement((int)_originalGridPosition.x, (int)_originalGridPosition.y);
                roomView.Model.PlaceImprovement(Model);
                SetPivotPosition(gridPosition);
            }
            else
            {
                roomView.Model.PlaceImprovement(Model);
                SetPivotPosition(_originalGridPosition);
            }

            foreach (ISelectable aSelectable in _selectables)
            {
                aSelectable.Deselect();
            }

            MakeStatic();
            IsSelected = false;

            OnDeselect?.Invoke();
        }

        /// <summary>
        /// Shows the damage as a pooled floating number 2 units above the improvement, rounded
        /// down, so 12.7 shows as 12. The displayer returns itself to the pool when it stops.
        /// </summary>
        private void OnDamagaReceivedEvent(Messaging.IMessageBusEvent eventData)
        {
            var damageEvent = eventData as Health.DamagedEvent;

            var number = _numberDisplayerPool.Provide().GetComponent<NumberDisplayer>();
            number.Prefix = string.Empty;
            number.Number = Mathf.FloorToInt(damageEvent.Damage);
            number.Color = _colorLibrary.GetAssociatedColor("enemy_damage");
            number.OnStopAction = () => { _numberDisplayerPool.Free(number.gameObject); };
            number.Play(transform.position + Vector3.up * 2f);
        }

        /// <summary>
        /// Copies the health component's current points into the model.
        /// </summary>
        public virtual void OnReceiveDamage(Transform source)
        {
            Model.HealthPoints = Health.HealthPoints;
        }

        /// <summary>
        /// Reached through the health DeathEvent. It zeroes the model's health, stops sight, hides
        /// the object, drops the collider, clears statuses and tells the AI it died.
        /// </summary>
        public virtual void Kill()
        {
            Model.HealthPoints = 0;
            SightLogic.ToggleLooking(false);
            gameObject.SetActive(false);
            _coreCollider.enabled = false;
            StatusEffect.CancelAllStatus();
            AiController.OnDeath();
        }

        private void OnDeathEvent(Messaging.IMessageBusEvent eventData)
        {
            var deathEvent = eventData as Health.DeathEvent;
            if (deathEvent == null)
            {
                return;
            }

            Kill();
        }

        /// <summary>
        /// Sight callback. It returns false when this improvement is dead, is already attacking, or
        /// no nearest enemy is returned. Otherwise it attacks that enemy through the target's
        /// AIEntityController and returns true.
        /// </summary>
        public bool SightOnAttack()
        {
            if(!Health.IsAlive)
            {
                return false;
            }
            
            if (AiController.IsAttacking)
            {
                return false;
            }

            List<ITargeteable> target = SightLogic.GetNearestEnemies(1, Model.Faction, ETargeteableType.Max);

            if (target.Count < 1)
            {
                return false;
            }

            var viewTarget = target[0] as IUpdatableView;
            var targetController = viewTarget.GameObject.GetComponent<AIEntityController>();
            AiController.StartAttack(targetController);
            Debug.Log(gameObject.name + ": Start Attacking " + "bhvr, target -> " + viewTarget.GameObject.name);
            return true;
        }

        /// <summary>
        /// Attack callback from the AI, skipped if either side is dead. Otherwise it turns on the
        /// firing animation and fires through the legacy path with no target, or through the weapon
        /// path at the target.
        /// </summary>
        public virtual void PerformAttack(ITargeteable target)
        {
            if (!Health.IsAlive)
            {
                return;
            }
            
            if (!target.Health.IsAlive)
            {
                return;
            }

            if(_animator != null)
            {
                _animator.SetBool("IsFiring", true);
            }

            if (_useLegacyAttackLogic)
            {
                AiController.PerformAttackLegacy(null, 1f);
            }
            else
            {
                AiController.PerformAttack(target, 1f);
            }
        }

        /// <summary>
        /// Called after an attack. In cycle mode it tries to start the next attack right away and
        /// turns the firing animation off only when none starts. In one-shot mode it stops sight
        /// and disables the collider instead.
        /// </summary>
        public virtual void ResumeAfterAttack()
        {
            if(!Health.IsAlive)
            {
                return;
            }

            if (attackAsCycle)
            {
                if (SightOnAttack())
                {
                    return;
                }

                if (_animator != null)
                {
                    _animator.SetBool("IsFiring", false);
                }
            }
            else
            {
                SightLogic.ToggleLooking(false);
                _coreCollider.enabled = false;
            }
        }

        /// <summary>
        /// A stun stops sight and attacks, and OnStatusRemoved restores both when the stun ends.
        /// Other states are ignored.
        /// </summary>
        public void OnStatusGiven(StatusEffectLogic.EState state)
        {
            switch (state)
            {
                case StatusEffectLogic.EState.Stunned:
                    if (SightLogic != null)
                    {
                        SightLogic.ToggleLooking(false);
                    }

                    if (AiController != null)
                    {
                        AiController.ToggleAttack(false);
                    }
                    break;

                default:
                    break;
            }
        }

        public void OnStatusRemoved(StatusEffectLogic.EState state)
        {
            switch (state)
            {
                case StatusEffectLogic.EState.Stunned:
                    if (SightLogic != null)
                    {
                        SightLogic.ToggleLooking(true);
                    }

                    if (AiController != null)
                    {
                        AiController.ToggleAttack(true);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Flips facing and stores the new orientation in the model. Improvements with orientation
        /// None do not rotate.
        /// </summary>
        public void OnRotateButtonClick()
        {
            switch (Model.Orientation)
            {
                case RoomImprovement.EOrientation.Left:
                    LookRight();
                    Model.Orientation = RoomImprovement.EOrientation.Right;
                    break;
                case RoomImprovement.EOrientation.Right:
                    LookLeft();
                    Model.Orientation = RoomImprovement.EOrientation.Left;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Plays the muzzle effect matching the concrete subclass at the source's position and
        /// turns it to the source's rotation. Other subclasses, or a null effect, play nothing.
        /// </summary>
        public void Shoot(Transform source)
        {
            OneShotFx shot = null;

            if(this is GrenadeLauncherImprovementView)
            {
                shot = fxSystem.Play("FX_GrenadeLauncherShoot", source.position);
            }
            else if(this is MachinegunImprovementView)
            {
                shot = fxSystem.Play("FX_AutomaticMachineGunShoot", source.position);
            }
            else if(this is CannonImprovementView)
            {
                shot = fxSystem.Play("FX_CanonMachineShoot", source.position);
            }

            if (shot == null)
            {
                return;
            }

            shot.transform.rotation = source.rotation;
        }
    }
}
