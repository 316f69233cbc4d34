/*
 * Builds modal pop-ups from stacked blocks (title, subtitle, text, image) created under content,
 * each placed below the previous one, with content and window resized to fit. Showing freezes
 * time, blocks FlyCamera, frees the cursor and plays a sound; hiding sets time scale to 1,
 * unblocks the camera and calls the stored close callback. ShowNewPopUp destroys the old blocks
 * and builds the new ones a frame later; Destroy only takes effect at the end of the frame, so the
 * old children would otherwise still count when placing blocks. ShowOldPopUp reopens whatever
 * blocks are left.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;

namespace GarlaNo
{
    public class PopUpController : MonoBehaviour
    {
        [Header("Blocks prefabs")]
        [SerializeField] private GameObject titleBlockPrefab;
        [SerializeField] private GameObject textBlockPrefab;
        [SerializeField] private GameObject subtitleBlockPrefab;
        [SerializeField] private GameObject imageBlockPrefab;
        [Space]
        [SerializeField] private GameObject content;
        [SerializeField] private GameObject window;
        [SerializeField] private CanvasGroupFader canvasGroupFader;
        [SerializeField] private Button _closeButton;
        [Space]
        [SerializeField] private float spacingBetweenBlocks;
        [Header("Audio")]
        [SerializeField] private AudioSource _audioSource;

        /// <summary>
        /// Kept until the next ShowNewPopUp, so reopening with ShowOldPopUp and closing again
        /// invokes it again.
        /// </summary>
        private System.Action _onClose;
        #region PopUp methods

        private void ShowPopUp()
        {
            canvasGroupFader.ShowGroup();
            FlyCamera.IsBlocked = true;
            Time.timeScale = 0;
            _closeButton.interactable = true;
            Cursor.lockState = CursorLockMode.None;
            _audioSource.PlayOneShot(_audioSource.clip);
        }

        public void HidePopUp()
        {
            canvasGroupFader.HideGroup();
            FlyCamera.IsBlocked = false;
            Time.timeScale = 1;
            _closeButton.interactable = false;
            _onClose?.Invoke();
        }

        public void ShowNewPopUp(System.Action setOfBlocksToAdd, System.Action onClose = null)
        {
            foreach (Transform child in content.transform)
            {
                Destroy(child.gameObject);
            }
            _onClose = onClose;
            // A "yield return null" coroutine resumes on the next frame even with Time.timeScale
            // at 0, so the blocks are built while the pop-up is frozen open.
            StartCoroutine(WaitForNextFrame(setOfBlocksToAdd));
            ShowPopUp();
        }


        public void ShowOldPopUp()
        {
            if (content.transform.childCount != 0)
            {
                ShowPopUp();
            }
        }

        private IEnumerator WaitForNextFrame(System.Action setOfBlocksToAdd)
        {
            yield return null;
            setOfBlocksToAdd.Invoke();
        }

        #endregion

        #region Add Blocks methods

        public void AddTitleBlock(string text) 
        {
            GameObject block = InstantiateBlock(titleBlockPrefab);
            block.GetComponent<TextMeshProUGUI>().text = text;
            RecalculateContentSize();
        }
        public void AddSubtitleBlock(string text)
        {
            GameObject block = InstantiateBlock(subtitleBlockPrefab);
            block.GetComponent<TextMeshProUGUI>().text = text;
            RecalculateContentSize();
        }
        public void AddTextBlock(string text)
        {
            GameObject block = InstantiateBlock(textBlockPrefab);
            block.GetComponent<TextMeshProUGUI>().text = text;
            block.name = text;
            RecalculateContentSize();
        }
        public void AddImageBlock(Sprite sprite, float scale = 1f)
        {
            Image block = InstantiateBlock(imageBlockPrefab).GetComponent<Image>();

            if (sprite != null)
            {
                block.sprite = sprite;
            }

            // A null sprite keeps the prefab's own sprite. Height is width divided by aspect: a
            // 400-wide block with an 800×400 sprite gets aspect 2 and height 200, and scale 1.5
            // then makes it 600×300.
            var aspectRatio = block.sprite.rect.width / block.sprite.rect.height;

            block.rectTransform.sizeDelta = new Vector2(block.rectTransform.sizeDelta.x, block.rectTransform.sizeDelta.x * (1f/aspectRatio));
            block.rectTransform.sizeDelta *= scale;

            RecalculateContentSize();
        }

        private GameObject InstantiateBlock(GameObject prefab)
        {
            GameObject block;
            if (content.transform.childCount == 0)
            {
                // The first block sits at the top of content.
                block = Instantiate(prefab, content.transform);
                (block.transform as RectTransform).anchoredPosition = Vector2.zero;
            }
            else
            {
                RectTransform previousBlockTransform = content.transform.GetChild(content.transform.childCount - 1) as RectTransform;
                block = Instantiate(prefab, content.transform);
                // The previous block's layout is rebuilt first so its height reflects its current
                // text before it is read.
                LayoutRebuilder.ForceRebuildLayoutImmediate(previousBlockTransform);
                // Each new block starts one spacing below the previous block's bottom: a previous
                // block at y 0 with height 50 and spacing 10 puts the new one at y -60.
                var newAnchoredPositionY = -(-previousBlockTransform.anchoredPosition.y + previousBlockTransform.rect.height) - spacingBetweenBlocks;
                (block.transform as RectTransform).anchoredPosition = new Vector2(0, newAnchoredPositionY);
            }

            return block;
        }

        private void RecalculateContentSize()
        {
            var contentHeight = 0f;
            foreach (Transform block in content.transform)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(block as RectTransform);
                contentHeight += (block as RectTransform).rect.height;
            }
            // n blocks have n-1 gaps: heights 50, 30 and 120 with spacing 10 give 200 + 20 = 220.
            // The window is then the content size plus 100 on each axis.
            contentHeight += spacingBetweenBlocks * (content.transform.childCount - 1);
            (content.transform as RectTransform).sizeDelta = new Vector2((content.transform as RectTransform).sizeDelta.x, contentHeight);
            (window.transform as RectTransform).sizeDelta = (content.transform as RectTransform).sizeDelta + Vector2.one * 100;
        }
        #endregion
    }
}
