using TMPro;
using UnityEngine.UI;
using UnityEngine;

namespace GarlaNo
{
    /// <summary>
    /// One line of the goals panel: its label, its counter and the mark that shows whether it is met.
    /// </summary>
    public class MissionGoal : MonoBehaviour
    {
        public TextMeshProUGUI Label;
        public TextMeshProUGUI TextValue;
        public Image Mark;
    }
}
