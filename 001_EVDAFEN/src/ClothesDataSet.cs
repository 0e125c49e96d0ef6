using UnityEngine;

/// <summary>
/// Asset holding a group of clothes.
/// </summary>
public class ClothesDataSet : ScriptableObject
{
    public ClothesDatabase.ClothesData[] Clothes;
}
