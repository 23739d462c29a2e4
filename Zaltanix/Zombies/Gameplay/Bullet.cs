/*
 * Moves a pooled projectile with a Rigidbody and damages enemy targets that its trigger touches.
 * FireToTarget aims it horizontally at a target's position, at the origin's height, and
 * FireInDirection sends it along a given direction. Both reset the hit count and call Fire, which
 * sets position and velocity and starts the lifetime clock. OnTriggerEnter filters hits by faction
 * and, when _onlyAffectTarget is set, by the aimed target, then damages and counts each hit. Free
 * runs once hits reach _piercing, the lifetime passes _maxDuration or the aimed target dies.
 * Initialize must run before firing, because Fire uses the Rigidbody it looks up.
 */
using Zaltanix.Zombies.Model.Skills.Actions;
using Zaltanix.Zombies.Systems;
using Zaltanix.Zombies.Utils.Data;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Gameplay
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(Rigidbody))]
    public class Bullet : MonoBehaviour, IInitializable
    {
        [Header("References")]
        [SerializeField] private GameObject _projectileObject;

        [Header("Parameters")]
        [SerializeField, Range(1.0f, 60.0f)] private float _maxDuration = 10.0f;
        /// <summary>
        /// Number of hits before the bullet is freed; a value of 1 frees it on its first hit.
        /// </summary>
        [SerializeField, Range(1.0f, 10.0f)] private int _piercing = 1;
        [SerializeField] private float _speed = 120.0f;
        /// <summary>
        /// When true, only the target given to FireToTarget is damaged; after FireInDirection the
        /// target is null, so no hit passes this check.
        /// </summary>
        [SerializeField] private bool _onlyAffectTarget = true;
        [SerializeField] private float _freeDelay = 1.0f;

        private ITargeteable _source;
        private Vector3 _originPoint;
        private ITargeteable _target;
        private Vector3 _direction;
        private float _damage;
        private int _piercingCount;

        private float _timeElapsed;

        [Inject] private FactionsSystem _factionsSystem;
        [Inject(Id = "bullets")] private PoolByType _bulletsController;

        private bool _isFired;
        private float _elapsedTime;
        private Vector3 _horizontalPosition;
        private Rigidbody _rigidbody;

        public void FireToTarget(ITargeteable source, Vector3 origin, ITargeteable target, float damage)
        {
            // Keeping origin.y makes the flight level; for an origin at (0,1,0) and a target at
            // (5,0,5) the aim point is (5,1,5).
            _horizontalPosition = this.CalculateHorizontalPosition(origin, target.Position);
            _source = source;
            _originPoint = origin;
            _target = target;
            _direction = (_horizontalPosition - origin).normalized;
            _damage = damage;
            _piercingCount = 0;
            Fire(_originPoint, _direction, _speed);
        }

        public void FireInDirection(ITargeteable source, Vector3 origin, Vector3 direction, float damage)
        {
            _source = source;
            _originPoint = origin;
            _direction = direction;
            _damage = damage;
            _piercingCount = 0;
            _target = null;
            Fire(_originPoint, _direction, _speed);
        }

        private void Fire(Vector3 origin, Vector3 direction, float speed)
        {
            _rigidbody.position = origin;
            // Velocity is direction times _speed; FireInDirection does not normalize its
            // direction, so the direction's length scales the speed.
            _rigidbody.velocity = direction * speed;
            _isFired = true;
            _elapsedTime = 0.0f;
        }

        private void ApplyDamage(ITargeteable target, float damage)
        {
            // Damage is floored to an integer, so 12.9 deals 12.
            target.Health.ApplyDamage(_source, Mathf.FloorToInt(damage));
        }

        private Vector3 CalculateHorizontalPosition(Vector3 origin, Vector3 target)
        {
            Vector3 worldHorizontalPosition = new Vector3(target.x, origin.y, target.z);
            return worldHorizontalPosition;
        }

        private void Free()
        {
            _isFired = false;
            _elapsedTime = 0.0f;
            _rigidbody.velocity = Vector3.zero;
            // Only the visual child is hidden; the collider stays, but hits are ignored because
            // _isFired is now false.
            _projectileObject.SetActive(false);

            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(_freeDelay);
            // The visual is re-enabled before release so that a reused bullet is visible; without
            // an injected pool the object is destroyed instead.
            sequence.AppendCallback(() =>
            {
                _projectileObject.SetActive(true);
                if (_bulletsController != null)
                {
                    _bulletsController.Free(this.gameObject);
                }
                else
                {
                    Destroy(this.gameObject);
                }
            });
            sequence.Play();
        }

        private bool HasToBeFreed()
        {
            return _piercingCount >= _piercing;
        }

        private void OnTargetDamaged(ITargeteable target)
        {
            _piercingCount++;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!_isFired) return;

            ITargeteable target = other.GetComponentInParent<ITargeteable>();

            if (target == null) return;
            // _source is set by both fire methods, and the _isFired guard above keeps unfired
            // bullets from reaching this line.
            if (!_factionsSystem.IsEnemy(_source.Faction, target.Faction)) return;
            if (_onlyAffectTarget && target != _target) return;

            this.ApplyDamage(target, _damage);
            this.OnTargetDamaged(target);
            if (this.HasToBeFreed())
            {
                this.Free();
            }
        }

        public void Initialize()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        void Update()
        {
            if(!_isFired) return;
            // A dead aimed target frees the bullet early; FireInDirection bullets end only by
            // timeout or by using up their hits.
            if (_elapsedTime >= _maxDuration || (_target != null && !_target.Health.IsAlive))
            {
                Free();
            }
            else
            {
                _elapsedTime += Time.deltaTime;
            }
        }

        private void OnDrawGizmos()
        {
            if (!_isFired)
            {
                return;
            }
            Gizmos.color = Color.green;
            Gizmos.DrawCube(_originPoint, Vector3.one * 0.25f);
            Gizmos.color = Color.red;
            Gizmos.DrawLine(this.transform.position, this.transform.position + _direction * 2);
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(this.transform.position, this.transform.position + _rigidbody.velocity);
            if (_target != null)
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawCube(_horizontalPosition, Vector3.one * 0.25f);
            }
        }
    }
}
