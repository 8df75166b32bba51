/*
 * Runs an intro slideshow made of story parts. Each part sets its image as the background, fades
 * the screen fader in, and then shows the part's texts one at a time in that part's text viewer.
 * Each viewer finishes by asking for the next text. After the last text the fader fades out and
 * the next part begins. After the last part, the next scene by build index is loaded. The chain is
 * driven only by completion callbacks, and it shares the two index fields and a single fade
 * coroutine handle.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace GGJ_Melrilor_2016
{
    [RequireComponent(typeof(AudioSource))]
    public class IntroSceneController : MonoBehaviour {
        // Types
        [Serializable]
        private class StoryPart {
            [SerializeField]
            private UI_TextViewer m_textViewerUI;
            [SerializeField]
            private Texture2D m_image;
            [SerializeField, TextArea(3, 15)]
            private string[] m_texts;

            #region Getters
            public UI_TextViewer textViewerUI { get { return m_textViewerUI; } }
            public Texture2D image { get { return m_image; } }
            public string[] texts { get { return m_texts; } }
            #endregion
        }

        // Inspector
        [HeaderAttribute("UI Elements")]
        [SerializeField]
        private RawImage m_backgroundImageUI;
        [SerializeField]
        private RawImage m_screenFaderUI;

        [SerializeField, HeaderAttribute("Animations")]
        private float m_screenFadeDuration = 1.0f;

        [SerializeField, HeaderAttribute("Story Flow")]
        private StoryPart[] m_storyParts;

        // Privates
        private int m_storyPartIndex = -1;
        /// <summary>
        /// Both indices start at -1 because the Play methods increment before they read, so the
        /// first call lands on 0.
        /// </summary>
        private int m_storyTextIndex = -1;
        /// <summary>
        /// Only one fade runs at a time; each fade coroutine clears this handle itself when it
        /// completes.
        /// </summary>
        private Coroutine m_screenFadeAnimCoroutine;

        private void Start() {
            // Prepare story lines
            foreach (StoryPart storyPart in m_storyParts) {
                // Hides every viewer up front so that only the part being played is visible;
                // PlayNextStoryPart shows them one by one.
                storyPart.textViewerUI.gameObject.SetActive(false);
            }

            // Play the story from the beginning
            PlayNextStoryPart();
        }

        private void OnDisable() {
            // Stop screen fade-in animation
            if (m_screenFadeAnimCoroutine != null) {
                // Stopping here drops the pending doAfter, so the story chain halts; Start does
                // not run again on re-enable, so it stays halted.
                StopCoroutine(m_screenFadeAnimCoroutine);
                m_screenFadeAnimCoroutine = null;
            }
        }

        private void ScreenFadeIn(Action doAfter) {
            // Stop current screen fading animation
            if (m_screenFadeAnimCoroutine != null) {
                // Starting a new fade cancels the running one, and that fade's doAfter never runs.
                StopCoroutine(m_screenFadeAnimCoroutine);
                m_screenFadeAnimCoroutine = null;
            }

            // Start animating screen fader.
            m_screenFadeAnimCoroutine = StartCoroutine(cScreenFadeInAnimation(doAfter));
        }

        private void ScreenFadeOut(Action doAfter) {
            // Stop current screen fading animation
            if (m_screenFadeAnimCoroutine != null) {
                StopCoroutine(m_screenFadeAnimCoroutine);
                m_screenFadeAnimCoroutine = null;
            }

            // Start animating screen fader.
            m_screenFadeAnimCoroutine = StartCoroutine(cScreenFadeOutAnimation(doAfter));
        }

        /// <summary>
        /// Fades fader alpha from 1 to 0 over m_screenFadeDuration of scaled Time.time, e.g. with a
        /// duration of 1, alpha is 0.75 at 0.25s.
        /// </summary>
        private System.Collections.IEnumerator cScreenFadeInAnimation(Action doAfter) {
            // Check if animation is skippable
            if (m_screenFadeDuration <= 0.0f) {
                // Directly set fader image color
                Color faderColor = m_screenFaderUI.color;
                // With a non-positive duration the whole body runs inside the StartCoroutine call,
                // so doAfter fires before ScreenFadeIn stores the returned handle.
                faderColor.a = 0.0f;
                m_screenFaderUI.color = faderColor;

                // Animation is complete
                m_screenFadeAnimCoroutine = null;

                // Let fade in callback know
                if (doAfter != null) {
                    doAfter();
                }

                yield break;
            }

            float startTime = Time.time;
            float requiredTime = m_screenFadeDuration;
            float endTime = startTime + requiredTime;

            while(Time.time <= endTime) {
                Color faderColor = m_screenFaderUI.color;
                faderColor.a = Mathf.Lerp(1.0f, 0.0f, (Time.time - startTime) / requiredTime);
                m_screenFaderUI.color = faderColor;

                yield return null;
            }
            // The last loop frame can end short of the target, so alpha is forced to exactly 0
            // afterwards.
            Color finalColor = m_screenFaderUI.color;
            finalColor.a = 0.0f;
            m_screenFaderUI.color = finalColor;

            // Animation is complete
            m_screenFadeAnimCoroutine = null;

            // Let fade in callback know
            if (doAfter != null) {
                doAfter();
            }
        }

        /// <summary>
        /// Mirror of the fade-in: alpha goes from 0 to 1, and the same skip and final-snap rules
        /// apply.
        /// </summary>
        private System.Collections.IEnumerator cScreenFadeOutAnimation(Action doAfter) {
            // Check if animation is skippable
            if (m_screenFadeDuration <= 0.0f) {
                // Directly set fader image color
                Color faderColor = m_screenFaderUI.color;
                faderColor.a = 1.0f;
                m_screenFaderUI.color = faderColor;

                // Animation is complete
                m_screenFadeAnimCoroutine = null;

                // Let fade out callback know
                if (doAfter != null) {
                    doAfter();
                }

                yield break;
            }

            float startTime = Time.time;
            float requiredTime = m_screenFadeDuration;
            float endTime = startTime + requiredTime;

            while (Time.time <= endTime) {
                Color faderColor = m_screenFaderUI.color;
                faderColor.a = Mathf.Lerp(0.0f, 1.0f, (Time.time - startTime) / requiredTime);
                m_screenFaderUI.color = faderColor;

                yield return null;
            }
            Color finalColor = m_screenFaderUI.color;
            finalColor.a = 1.0f;
            m_screenFaderUI.color = finalColor;

            // Animation is complete
            m_screenFadeAnimCoroutine = null;

            // Let fade out callback know
            if (doAfter != null) {
                doAfter();
            }
        }

        // Story Flow Control
        private void PlayNextStoryPart() {
            // The index advances before the bounds check, e.g. with 3 parts the values run 0, 1,
            // 2, and then 3 loads the next scene.
            m_storyPartIndex++;

            if (m_storyPartIndex >= m_storyParts.Length) {
                Application.LoadLevel(Application.loadedLevel + 1);
                return;
            }

            StoryPart desiredStoryPart = m_storyParts[m_storyPartIndex];

            // Show the texts on UI
            desiredStoryPart.textViewerUI.gameObject.SetActive(true);

            // Make a fade animation in order to hide transition, change image and go on...
            m_backgroundImageUI.texture = desiredStoryPart.image;

            // The background is swapped before fading in, which hides the change behind the fader.
            // The delegate reads m_storyPartIndex when the fade ends, not when it is created.
            ScreenFadeIn(delegate { PlayStoryPart(m_storyPartIndex); });
        }

        private void PlayStoryPart(int index) {
            // Resets the text index so that the next increment starts at the first text of the
            // part.
            m_storyTextIndex = -1;
            PlayNextStoryText();
        }

        private void PlayNextStoryText() {
            if (m_storyPartIndex >= m_storyParts.Length) {
                Debug.Log("Failed to load next story text.");
                return;
            }

            StoryPart desiredStoryPart = m_storyParts[m_storyPartIndex];
            string[] desiredTexts = desiredStoryPart.texts;

            m_storyTextIndex++;

            // After the last text, or straight away for an empty texts array, the viewer is hidden
            // and a fade-out leads to the next part.
            if (m_storyTextIndex >= desiredTexts.Length) {
                desiredStoryPart.textViewerUI.gameObject.SetActive(false);
                ScreenFadeOut(PlayNextStoryPart);
            }
            else {
                // Passes this method as Show's completion callback, so each finished text requests
                // the next one.
                desiredStoryPart.textViewerUI.Show(desiredTexts[m_storyTextIndex], PlayNextStoryText);
            }
        }
    }
}
