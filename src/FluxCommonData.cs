/// <summary>
/// The player's common flux data, kept under "Common".
/// </summary>
public class FluxCommonData : SerializableData
{
    public string Name;
    public string PetName;
    public int Level;
    public double TotalPayment;
}
