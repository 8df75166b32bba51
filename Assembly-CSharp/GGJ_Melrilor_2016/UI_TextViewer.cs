/*
 * Animates one text at a time on a CanvasGroup-backed panel. It fades in from m_minAlpha to
 * m_maxAlpha, types the letters at m_letterFillRate, holds for m_fullTextDuration, erases from the
 * end at m_letterClearRate, fades out, and then calls doAfter. Show restarts the sequence for new
 * text, and the single coroutine handle keeps only one animation running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

namespace GGJ_Melrilor_2016
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasGroup))]
    public class UI_TextViewer : MonoBehaviour
    {
        // Inspector
        [HeaderAttribute("UI")]
        [SerializeField]
        private Text m_textUI;
        [SerializeField]
        private float m_minAlpha;
        [SerializeField, HeaderAttribute("Animation")]
        private float m_fadeDuration = 1.0f;
        [SerializeField]
        private float m_maxAlpha = 1.0f;
        [SerializeField, Range(0.01f, 100.0f)]
        private float m_letterFillRate = 15.0f;
        [SerializeField, Range(0.01f, 1000.0f)]
        private float m_letterClearRate = 60.0f;
        [SerializeField]
        private float m_fullTextDuration = 2.0f;

        // Privates
        private CanvasGroup m_canvasGroup;
        private Coroutine m_animCoroutine;

        /// <summary>
        /// Optional sound played at the start of each text animation when it is set.
        /// </summary>
        public AudioSource as_This;

        private void Awake() {
            m_canvasGroup = GetComponent<CanvasGroup>();
            // Starts hidden at minimum alpha until Show is called.
            m_canvasGroup.alpha = m_minAlpha;
        }

        private void OnDisable() {
            // Stop animation
            if (m_animCoroutine != null) {
                // Stopping here means the pending doAfter never runs.
                StopCoroutine(m_animCoroutine);
                m_animCoroutine = null;
            }
        }

        public void Show(string text, Action doAfter, Action doOnInit = null) {
            // Stop current text animation
            if (m_animCoroutine != null) {
                // A new Show cancels the current animation, and that animation's doAfter is
                // dropped.
                StopCoroutine(m_animCoroutine);
                m_animCoroutine = null;
            }

            // Start summoning new text.
            m_animCoroutine = StartCoroutine(cAnimation(text, doAfter, doOnInit));
        }

        private System.Collections.IEnumerator cAnimation(string text, Action doAfter, Action doOnInit = null) {
            m_canvasGroup.alpha = m_minAlpha;
            m_textUI.text = string.Empty;

            if (as_This != null)
                as_This.Play();

            // Fade-in animation
            float startTime = Time.time;
            float requiredTime = m_fadeDuration;
            float endTime = startTime + requiredTime;
            // A non-positive fade duration skips the loop and snaps straight to m_maxAlpha.
            if (requiredTime > 0.0f) {
                while (Time.time <= endTime) {
                    m_canvasGroup.alpha = Mathf.Lerp(m_minAlpha, m_maxAlpha, (Time.time - startTime) / requiredTime);
                    yield return null;
                }
            }
            m_canvasGroup.alpha = m_maxAlpha;

            // Text Fill Animation
            int letterCount = text.Length;
            int filledLetterCount = 0;
            // Despite the name this is seconds per letter, e.g. a rate of 15 gives 1/15s, so after
            // 0.2s CeilToInt(3) letters are shown.
            float fillLetterPerSeconds = 1.0f / m_letterFillRate;

            startTime = Time.time;
            while (filledLetterCount < letterCount) {
                int desiredLetterCount = Mathf.CeilToInt((Time.time - startTime) / fillLetterPerSeconds);

                if (desiredLetterCount > filledLetterCount) {
                    // Clamps so that Substring never reads past the end of the text on a long
                    // frame.
                    if (desiredLetterCount > letterCount) {
                        desiredLetterCount = letterCount;
                    }

                    // Appends only the letters added since the last frame.
                    m_textUI.text += text.Substring(filledLetterCount, desiredLetterCount - filledLetterCount);
                    filledLetterCount = desiredLetterCount;
                }
                yield return null;
            }
            yield return new WaitForSeconds(m_fullTextDuration);

            // Text Clear Animation
            letterCount = text.Length;
            filledLetterCount = m_textUI.text.Length;
            float clearLetterPerSeconds = 1.0f / m_letterClearRate;

            startTime = Time.time;
            while (filledLetterCount > 0) {
                // Counts down from the full length, e.g. a rate of 60 removes 6 letters after
                // 0.1s; an empty text skips this and the typing loop.
                int desiredLetterCount = letterCount - Mathf.CeilToInt((Time.time - startTime) / clearLetterPerSeconds);

                if (desiredLetterCount < filledLetterCount) {
                    if (desiredLetterCount < 0) {
                        desiredLetterCount = 0;
                    }

                    // Removes letters from the tail, so the text erases right to left.
                    m_textUI.text = m_textUI.text.Remove(desiredLetterCount, filledLetterCount - desiredLetterCount);
                    filledLetterCount = desiredLetterCount;
                }
                yield return null;
            }

            // Fade-out animation
            startTime = Time.time;
            requiredTime = m_fadeDuration;
            endTime = startTime + requiredTime;
            if (requiredTime > 0.0f) {
                while (Time.time <= endTime) {
                    m_canvasGroup.alpha = Mathf.Lerp(m_maxAlpha, m_minAlpha, (Time.time - startTime) / requiredTime);
                    yield return null;
                }
            }
            m_canvasGroup.alpha = m_minAlpha;

            // Animation is complete
            m_animCoroutine = null;

            // Let doAfter know
            if (doAfter != null) {
                doAfter();
            }
        }
    }
}
