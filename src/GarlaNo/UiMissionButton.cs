/*
 * Runs one mission-select button. SetMissionButton locks or unlocks it and colours its stars from
 * a rating. Start hooks pointer enter and exit on the object's EventTrigger, and those events show
 * or hide the mission description and zoom the button with a DOTween scale tween. LoadMission
 * hands the serialized scene index to LoadMissionInfo.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace GarlaNo
{
    public class UiMissionButton : MonoBehaviour
    {
        [SerializeField] private int _sceneIndex = default;
        [SerializeField] private Image _missionImage = default;
        [SerializeField] private Button _button = default;
        [SerializeField] private System.Collections.Generic.List<Image> _stars = default;
        [SerializeField] private TextMeshProUGUI _missionDescriptionTMP = default;
        [SerializeField] private CanvasGroupFader _missionDescriptionCGF = default;
        [SerializeField] private Color _starEnabledColor = Color.white;
        [SerializeField] private Color _starDisabledColor = Color.black;

        [TextArea]
        [SerializeField] private string _missionDescriptionText = string.Empty;

        /// <summary>
        /// Holds the running scale tween so a new hover or unhover can kill it before starting
        /// another.
        /// </summary>
        private DG.Tweening.Tween zoomTween;

        private void Start()
        {
            // Needs an EventTrigger on the same object; the entries are added in code rather than
            // in the inspector.
            EventTrigger eventTrigger = GetComponent<EventTrigger>();

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerEnter;
            entry.callback.AddListener((data) => { Hover((PointerEventData)data); });
            eventTrigger.triggers.Add(entry);

            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerExit;
            entry.callback.AddListener((data) => { Unhover((PointerEventData)data); });
            eventTrigger.triggers.Add(entry);
        }
        /// <summary>
        /// A rate of -1 or below locks the button and hides its image, the image's parent and the
        /// stars. Otherwise the first rate stars get the enabled colour. Example with three stars:
        /// rate 2 lights stars 0 and 1; rate 0 leaves the button unlocked with every star dim.
        /// </summary>
        public void SetMissionButton(int rate)
        {
            bool isRated = rate > -1;
            
            _button.interactable = isRated;
            _missionImage.gameObject.SetActive(isRated);
            _missionImage.transform.parent.gameObject.SetActive(isRated);

            for (int i = 0; i < _stars.Count; i++)
            {
                _stars[i].gameObject.SetActive(isRated);
                _stars[i].color = rate > i ? _starEnabledColor : _starDisabledColor;
            }
        }

        void ZoomButton (bool condition)
        {
            Vector3 destination = Vector3.one * (condition ? 1.15f : 0.9f);

            // Killing the previous tween stops two tweens from fighting over localScale when the
            // pointer enters and leaves quickly.
            if (zoomTween != null)
                zoomTween.Kill();

            zoomTween = DG.Tweening.DOTween.To(() => transform.localScale,  x => transform.localScale = x, destination, 0.5f).OnComplete(() => zoomTween = null);
            // Moving the button last among its siblings draws it above them while zoomed.
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// Locked buttons neither show a description nor zoom.
        /// </summary>
        private void Hover (PointerEventData data)
        {
            if (_button.interactable)
            {
                _missionDescriptionTMP.text = LocalizationManager.GetTextForKey(_missionDescriptionText);
                _missionDescriptionCGF.ShowGroup();
                ZoomButton(true);
            }
        }
        /// <summary>
        /// Runs whether or not the button is interactable, and shrinks it to 0.9 rather than back
        /// to 1.
        /// </summary>
        private void Unhover  (PointerEventData data)
        {
            _missionDescriptionCGF.HideGroup();
            ZoomButton(false);
        }

        public void LoadMission()
        {
            LoadMissionInfo.StartLoadingMission(_sceneIndex);
        }
    }
}
