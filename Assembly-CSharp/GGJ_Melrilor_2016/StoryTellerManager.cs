/*
 * Plays audio stories one per PlayNextStory call, as a singleton manager. Each story is a list of
 * parts, and each part waits its start delay and then plays its clip one-shot on the required
 * AudioSource, waiting for the clip's length. When every part is done, doAfter is called.
 * m_tellerCoroutine doubles as a busy flag, so only one story plays at a time.
 */
using UnityEngine;
using System;

namespace GGJ_Melrilor_2016
{
    [RequireComponent(typeof(AudioSource))]
    public class StoryTellerManager : MonoManager<StoryTellerManager>
    {
        [Serializable]
        public class StoryPart {
            [SerializeField]
            private float m_startDelay;
            [SerializeField]
            private AudioClip m_clip;
            [SerializeField]
            private string m_name = "part";

            #region Getters
            public float startDelay { get { return m_startDelay; } }
            public AudioClip clip { get { return m_clip; } }
            public string name { get { return m_name; } }
            #endregion
        }
        [Serializable]
        public class Story {
            [SerializeField]
            private StoryPart[] m_storyParts;
            [SerializeField]
            private string m_name = string.Empty;

            #region Getters
            public StoryPart[] storyParts { get { return m_storyParts; } }
            #endregion
        }

        [SerializeField]
        private Story[] m_stories;
        private AudioSource m_myAudioSource;
        private Coroutine m_tellerCoroutine;

        /// <summary>
        /// Starts at -1 so the first PlayNextStory call plays story 0.
        /// </summary>
        private int m_currentStoryIndex = -1;

        protected override void Init()
        {
            m_myAudioSource = GetComponent<AudioSource>();
        }

        private void OnDisable() {
            // Stop story teller
            if (m_tellerCoroutine != null) {
                // Clearing the handle means the next PlayNextStory call moves on to the following
                // story; the stopped story's doAfter never runs.
                StopCoroutine(m_tellerCoroutine);
                m_tellerCoroutine = null;
            }
        }

        public bool PlayNextStory(Action doAfter) {
            // Refuses while busy, without advancing the index.
            if (m_tellerCoroutine != null) {
                // Currently playing another story.
                // You must wait for this story part to finish it's job.
                return false;
            }

            // The index advances before the bounds check, so once it is past the end every later
            // call returns false.
            m_currentStoryIndex++;

            if (m_currentStoryIndex >= m_stories.Length) {
                return false;
            }

            m_tellerCoroutine = StartCoroutine(cStoryTeller(m_currentStoryIndex, doAfter));

            return true;
        }

        private System.Collections.IEnumerator cStoryTeller(int storyIndex, Action doAfter) {
            if (storyIndex < 0 || storyIndex >= m_stories.Length) {
                m_tellerCoroutine = null;

                if (doAfter != null) {
                    doAfter();
                }

                yield break;
            }

            Story desiredStory = m_stories[storyIndex];
            StoryPart[] storyParts = desiredStory.storyParts;
            int storyPartCount = storyParts.Length;

            for (int storyPartIndex = 0; storyPartIndex < storyPartCount; storyPartIndex++) {
                StoryPart part = storyParts[storyPartIndex];
                AudioClip partClip = part.clip;

                if (part.startDelay > 0.0f) {
                    // WaitForSeconds uses scaled time, e.g. a delay of 0.5 and a 2s clip make the
                    // next part start 2.5s later.
                    yield return new WaitForSeconds(part.startDelay);
                }

                if (partClip != null) {
                    // A part with no clip contributes only its delay.
                    m_myAudioSource.PlayOneShot(partClip);
                    yield return new WaitForSeconds(partClip.length);
                }
            }

            // Cleared before doAfter runs, so doAfter can start the next story without being
            // refused.
            m_tellerCoroutine = null;

            if (doAfter != null) {
                doAfter();
            }
        }
    }
}
