/*
 * Plays one sound through the audio system using the name, category, pitch, play mode and priority
 * set in the inspector. It then completes at once, without waiting for the sound to end.
 */
using Zaltanix.Core.Game.Audio;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Zaltanix.Zombies.Tasks
{
    public class TaskPlaySound : Task
    {
        [SerializeField] private string _soundName;
        [SerializeField] private AudioSystem.ECategory _category;
        /// <summary>
        /// Serialized defaults are a pitch of 1 and Default priority.
        /// </summary>
        [SerializeField] private float _pitch = 1;
        [SerializeField] private AudioSystem.EPlayMode _playMode;
        [SerializeField] private AudioSystem.EPriority _priority = AudioSystem.EPriority.Default;
        
        [Inject] private AudioSystem _audioSystem;

        protected override void DoStart()
        {
            _audioSystem.Play(_soundName,
                _category,
                _pitch,
                _playMode,
                _priority);

           Complete();
        }
    }   
}
