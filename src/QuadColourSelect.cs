/*
 * Lets the player cycle the quad's material and the rider's boot texture, and hands the chosen
 * quad look to the MaterlialManager. Awake runs Init, which restores the saved index under the key
 * QuadCol (default 0). Init applies that index to the quad, the handle and the static QuadMat, and
 * plays the rider animation. AdvanceQuad and LowerQuad change only the renderers, and Save stores
 * the index and passes it to the manager again.
 */
using UnityEngine;

public class QuadColourSelect : MonoBehaviour
{
    public Material[] QuadMats;
    public Texture[] BootTextrues;
    public MeshRenderer Quad;
    public MeshRenderer Handel;
    private int QuadColour;
    public Color[] _quadIconColours;
    public static Material QuadMat;
    public Animation RiderAni;
    public MaterlialManager Mang;
    public SkinnedMeshRenderer boots;
    /// <summary>
    /// Not saved or loaded here; it starts at 0 each time the component is created.
    /// </summary>
    public int BootsColour { get; set; }
    void Awake()
    {
        Init();
    }
    public void Init()
    {
        QuadColour = PlayerPrefs.GetInt("QuadCol", 0);
        QuadMat = QuadMats[QuadColour];
        Quad.sharedMaterial = QuadMats[QuadColour];
        Handel.sharedMaterial = QuadMats[QuadColour];
        RiderAni.PlayQueued("animations");
        Mang.GiveQuad(Quad.materials, _quadIconColours[QuadColour], QuadMats[QuadColour].mainTexture.name);
    }
    public void Save()
    {
        PlayerPrefs.SetInt("QuadCol", QuadColour);
        Mang.GiveQuad(Quad.materials, _quadIconColours[QuadColour], QuadMats[QuadColour].mainTexture.name);
        PlayerPrefs.Save();
    }
    public void AdvanceQuad()
    {
        QuadColour++;
        if (QuadColour == QuadMats.Length)
        {
            QuadColour = 0;
        }
        Quad.sharedMaterial = QuadMats[QuadColour];
        Handel.sharedMaterial = QuadMats[QuadColour];
    }
    public void LowerQuad()
    {
        // Wraps from 0 to the last index by jumping to Length before the decrement; with 4
        // materials, 0 becomes 3.
        if (QuadColour == 0)
        {
            QuadColour = QuadMats.Length;
        }
        QuadColour--;
        Quad.sharedMaterial = QuadMats[QuadColour];
        Handel.sharedMaterial = QuadMats[QuadColour];
    }


    public void AdvanceBoot()
    {
        BootsColour++;
        if (BootsColour == BootTextrues.Length)
        {
            BootsColour = 0;
        }

        // Sets both the renderer's own material and the manager's boot material, so the preview
        // and the manager hold the same texture.
        boots.material.mainTexture = BootTextrues[BootsColour];
        Mang._playerMats._boots.mainTexture = BootTextrues[BootsColour];
    }
    public void LowerBoot()
    {
        if (BootsColour == 0)
        {
            BootsColour = BootTextrues.Length;
        }
        BootsColour--;
        boots.material.mainTexture = BootTextrues[BootsColour];
        Mang._playerMats._boots.mainTexture = BootTextrues[BootsColour];
    }
}
