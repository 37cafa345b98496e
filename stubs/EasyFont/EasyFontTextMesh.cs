// Replacement of the EasyFont text mesh: holds the text it would draw.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text;
}
