using Microsoft.Xna.Framework.Audio;

namespace funnel
{
    /// <summary>
    /// One sound of the game at its own volume: either a looped music track, which follows the
    /// Music option, or an effect, which follows the Sound FX option.
    /// </summary>
    class SoundManager
    {
        SoundEffect effect;
        SoundEffectInstance soundInstance;
        float volume;

        public SoundManager(SoundEffect effect, bool createInstance, bool looped, float volume)
        {
            this.effect = effect;
            this.volume = volume;

            if (createInstance)
            {
                soundInstance = effect.CreateInstance();
                soundInstance.IsLooped = looped;
                soundInstance.Volume = volume;
            }
        }

        public SoundEffectInstance SoundInstance
        {
            get { return soundInstance; }
        }

        /// <summary>
        /// Starts the track when it is not playing and the Music option is on.
        /// </summary>
        public void checkInstance()
        {
            if (soundInstance.State != SoundState.Playing && OptionsMenuScreen.getMusic())
            {
                soundInstance.Volume = volume;
                soundInstance.Play();
            }
        }

        /// <summary>
        /// Keeps a playing track at its volume while the Music option is on, silent while it is off.
        /// </summary>
        public void checkVolume()
        {
            soundInstance.Volume = OptionsMenuScreen.getMusic() ? volume : 0f;
        }

        public void stopInstance()
        {
            soundInstance.Stop();
        }

        /// <summary>
        /// Plays the effect once at its volume when the Sound FX option is on.
        /// </summary>
        public void playSoundFx()
        {
            if (OptionsMenuScreen.getSoundFx())
                effect.Play(volume, 0f, 0f);
        }
    }
}
