/*
 * Walks a CharacterController along a list of points in FixedUpdate, turning the Rigidbody to face
 * the current point and passing the speed to the Animator's "Speed" parameter. MoveThrough stores
 * the path and switches to Moving. Each physics step moves toward the current point and advances
 * the index once the body is within arrivalDistance; after the last point, Stop returns to Idle.
 * The first point uses a warmup speed curve driven by elapsed time, the last point uses a cooldown
 * curve driven by remaining distance, and points in between use movementSpeed directly.
 */
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours {
	public class Locomotion : MonoBehaviour{
		public enum EState
		{
			Idle,
			Moving
		};

		public enum EPhase
		{
			None,
			PreRun,
			Run,
			PostRun
		};

		[Header("References")]
		public CharacterController character;
		public Animator animator;
		public Rigidbody body;

		[Header("Parameters")]
		public float backwardsMovementFactor;
		public float turnSpeed;
		public float arrivalDistance;

		[Header("Movement")]
		[Range(0, 10)]
		public float movementSpeed;

		[Header("Movement - Warmup")]
		[Range(0.1f, 5)]
		public float warmupDistance;
		public AnimationCurve warmupSpeedCurve;

		[Header("Movement - Cooldown")]
		[Range(0.1f, 5)]
		public float cooldownDistance;
		public AnimationCurve cooldownSpeedCurve;

		private Vector3 _startPoint;
		private Vector3 _fromPoint;
		private Vector3 _warmupPoint;
		private Vector3 _cooldownPoint;
		private Vector3 _targetPoint;
		private Quaternion _previousRotation;
		private float _movementStartTime;
		private bool _isPreRunFinished;

		public EState State { get; private set; }
		private EPhase _phase;

		
		private void FixedUpdate()
		{
			if (State == EState.Moving) {
				if (_currentIndex < _path.Length) {
					MoveTowards(_currentIndex);
					RotateTowards(_currentIndex);

					// A point counts as reached only inside arrivalDistance. Once the last index
					// is passed, the next step calls Stop.
					if (Vector3.Distance(body.position, _path[_currentIndex]) < arrivalDistance) {
						_currentIndex++;
					}
				}
				else {
					Stop();
				}
			}
		}

		public void MoveTo(Vector3 point)
		{
			MoveThrough(new []{point});
		}

		private Vector3[] _path;
		private int _currentIndex;

		/// <summary>
		/// Points must hold at least one element, because points[0] is read at once. Calling this
		/// while already moving restarts the path at index 0 but keeps the original start point,
		/// start time and warmup progress.
		/// </summary>
		public void MoveThrough(Vector3[] points)
		{
			_path = points;
			_currentIndex = 0;
			
			Vector3 from = points[0];
			Vector3 target = points[points.Length-1];
			// With a single point, beforeTarget equals target, so the normalized direction below
			// is zero and _cooldownPoint equals the target.
			Vector3 beforeTarget = points[Mathf.Max(0, points.Length - 2)];
			
			if (State == EState.Idle) {
				_startPoint = body.position;
				_movementStartTime = Time.time;
				// The warmup point lies warmupDistance along the line from the start to the first
				// point. For example, a start at (0,0,0), a first point at (10,0,0) and a
				// warmupDistance of 2 give (2,0,0).
				_warmupPoint = _startPoint + (from - _startPoint).normalized * warmupDistance;
				_isPreRunFinished = false;	
			}
			
			_fromPoint = _startPoint;
			// The point cooldownDistance back from the target along the last segment. It is drawn
			// by OnDrawGizmos.
			_cooldownPoint = target + (target - beforeTarget).normalized * -1 * cooldownDistance;
			_targetPoint = target;
			
			State = EState.Moving;
		}

		public void Stop()
		{
			State = EState.Idle;
			_phase = EPhase.None;
			
			animator.SetFloat("Speed", 0);
		}

		public void SetCurrentMovementSpeed(float speed)
		{
			movementSpeed = speed;
		}

		/// <summary>
		/// Alpha is the elapsed time times speed over the warmup distance. For example, 0.25 s at
		/// movementSpeed 4 with warmupDistance 2 gives 0.5 on the curve. Warmup ends once the body
		/// is within arrivalDistance of _warmupPoint.
		/// </summary>
		protected void MoveWithWarmupTowards(Vector3 position)
		{
			float warmupDistanceLeft = Vector3.Distance(_warmupPoint, body.position);
			float alpha = (Time.time - _movementStartTime) * movementSpeed / warmupDistance;

			MoveTowards(body.position, position, alpha, warmupSpeedCurve);

			_phase = EPhase.PreRun;

			if (warmupDistanceLeft < arrivalDistance) {
				_isPreRunFinished = true;
			}
		}

		protected void MoveWithCooldownTowards(Vector3 position)
		{
			float cooldownDistanceLeft = Vector3.Distance(position, body.position);
			// Alpha rises toward 1 as the body closes in. For example, 1.5 left of a
			// cooldownDistance of 2 gives 0.25. When the body is farther away than
			// cooldownDistance, a negative alpha goes to the curve.
			float alpha = 1 - cooldownDistanceLeft / cooldownDistance;

			MoveTowards(body.position, position, alpha, cooldownSpeedCurve);

			_phase = EPhase.PostRun;
		}

		protected void MoveTowards(Vector3 position)
		{
			MoveTowards(body.position, position, movementSpeed);

			_phase = EPhase.Run;
		}

		protected void MoveTowards(int pointIndex)
		{
			// With a single point, index 0 is both first and last: warmup applies until it
			// finishes, and cooldown applies after that.
			bool isWarmupNeeded = (pointIndex == 0 && !_isPreRunFinished);
			bool isCooldownNeeded = (pointIndex == Mathf.Max(0, _path.Length - 1));
			
			if (isWarmupNeeded) {
				MoveWithWarmupTowards(_path[pointIndex]);
			}
			else if (isCooldownNeeded) {
				MoveWithCooldownTowards(_path[pointIndex]);
			}
			else {
				MoveTowards(_path[pointIndex]);
			}
		}

		private void MoveTowards(Vector3 from, Vector3 to, float alpha, AnimationCurve speed)
		{
			float speedValue = speed.Evaluate(alpha) * movementSpeed;
			MoveTowards(from, to, speedValue);
		}

		/// <summary>
		/// Speed is in units per second and is scaled by Time.deltaTime, which returns the fixed
		/// step when called from FixedUpdate. The Animator receives the same speed value.
		/// </summary>
		private void MoveTowards(Vector3 from, Vector3 to, float speed)
		{
			animator.SetFloat("Speed", speed);
			character.Move((to - from).normalized * speed * Time.deltaTime);
		}

		protected void RotateTowards(int pointIndex)
		{
			RotateTowards(_path[pointIndex]);
		}

		/// <summary>
		/// Height is dropped so the body only turns about the vertical axis. Each step slerps
		/// turnSpeed times deltaTime of the way toward the facing.
		/// </summary>
		protected void RotateTowards(Vector3 position)
		{
			Vector3 direction = position - body.position;
			direction.y = 0;

			Quaternion targetRotation = Quaternion.LookRotation(direction, Vector3.up);
			targetRotation = Quaternion.Slerp(body.rotation, targetRotation, turnSpeed * Time.deltaTime);

			body.MoveRotation(targetRotation);
		}

		private void OnDrawGizmos()
		{
			Vector3 target = _targetPoint;

			Gizmos.color = Color.black;
			Gizmos.DrawSphere(target, 0.1f);
			Gizmos.DrawLine(body.position, target);

			Gizmos.color = Color.green;
			Gizmos.DrawSphere(_warmupPoint, 0.1f);

			Gizmos.color = Color.red;
			Gizmos.DrawSphere(_cooldownPoint, 0.1f);
		}
	}
}
