using UnityEngine;

/// <summary>
/// A vehicle shown in the menu, dressed in the colour saved for its vehicle id.
/// </summary>
public class ColorizeVehicle : MonoBehaviour
{
    public int VehicleId;
    public int MaterialIndex;
    public Material[] ColorMaterials;

    public void SetColors()
    {
        Renderer rend = GetComponent<Renderer>();
        // As in MainMenuECS.UpdateShop, the whole array is written back to replace one slot.
        Material[] mats = rend.materials;
        mats[MaterialIndex] = ColorMaterials[PlayerPrefs.GetInt("selectedcolor_vehicle_id=" + VehicleId, 0)];
        rend.sharedMaterials = mats;
    }
}
