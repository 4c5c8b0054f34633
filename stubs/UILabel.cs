// Stands in for NGUI's UILabel (NGUI is not served here): the text that a label shows, without drawing it.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}
