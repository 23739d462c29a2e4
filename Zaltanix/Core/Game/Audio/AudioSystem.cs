/*
 * Logs sound requests instead of playing them. It tracks running Synchronized and Loop sounds by
 * name so that each one starts only once until it is stopped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.Audio
{
    public class AudioSystem
    {
        public enum ECategory
        {
            FX,
            Sfx,
            Sfx3D,
            UI,
            UI2D
        }

        public enum EPlayMode
        {
            SoundEffect,
            Synchronized,
            Loop
        }

        public enum EPriority
        {
            Default,
            High
        }

        private readonly HashSet< string > _playing = new HashSet< string >();

        public void Play( string name, ECategory category = ECategory.FX, float pitch = 1f, EPlayMode playMode = EPlayMode.SoundEffect, EPriority priority = EPriority.Default )
        {
            // Add returns false for a name already tracked, so a repeat is dropped. SoundEffect
            // plays skip tracking and are always logged.
            if( playMode != EPlayMode.SoundEffect && !_playing.Add( name ) )
                return;

            Debug.Log( "#Audio# Play " + name + " (" + category + ", " + playMode + ", pitch " + pitch + ")" );
        }

        public void Play( string name, EPlayMode playMode )
        {
            Play( name, ECategory.FX, 1f, playMode );
        }

        public void Stop( string name )
        {
            // Logs only for tracked names, so stopping a SoundEffect or an unknown name does
            // nothing.
            if( _playing.Remove( name ) )
                Debug.Log( "#Audio# Stop " + name );
        }
    }
}
