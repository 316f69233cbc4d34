using UnityEngine;

namespace GarlaNo
{
    /// <summary>
    /// The credits roll. It scrolls its content up from the start while the credits panel shows,
    /// and starts over once the whole roll has passed.
    /// </summary>
    public class Credits : MonoBehaviour
    {
        [SerializeField] private RectTransform _content;
        [SerializeField] private float _scrollSpeed = 40f;

        private Vector2 startPosition;
        private bool isScrolling;

        private void Awake()
        {
            startPosition = _content.anchoredPosition;
        }

        private void Update()
        {
            if (!isScrolling)
                return;

            _content.anchoredPosition += Vector2.up * _scrollSpeed * Time.unscaledDeltaTime;
            if (_content.anchoredPosition.y - startPosition.y > _content.rect.height)
                _content.anchoredPosition = startPosition;
        }

        public void StartScrolling()
        {
            _content.anchoredPosition = startPosition;
            isScrolling = true;
        }

        public void EndScrolling()
        {
            isScrolling = false;
        }
    }
}
