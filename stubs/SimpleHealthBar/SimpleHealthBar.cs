// Stands in for the SimpleHealthBar package: the health bar component (nothing of it is called yet).
using UnityEngine;

public partial class SimpleHealthBar : MonoBehaviour { }
