/// <summary>
/// Equipment type keys: the type names SWEquipService and the equipment json use.
/// </summary>
public static class SWKeyManager
{
    public const string kEquipmentTypeHairKey = "hairs";
    public const string kEquipmentTypeSuitKey = "suit";
    public const string kEquipmentTypeCoatsKey = "coats";
    public const string kEquipmentTypePantsKey = "pants";
    public const string kEquipmentTypeShoesKey = "shoes";
    public const string kEquipmentTypeSimpleDressColorKey = "haircolor";

    /// <summary>
    /// A new array each call, in the order SWEquipService lists the types.
    /// </summary>
    public static string[] GetEquipmentTypeKeys()
    {
        return new string[] { kEquipmentTypeHairKey, kEquipmentTypeSuitKey, kEquipmentTypeCoatsKey,
            kEquipmentTypePantsKey, kEquipmentTypeShoesKey, kEquipmentTypeSimpleDressColorKey };
    }
}
