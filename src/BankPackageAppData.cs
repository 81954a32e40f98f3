/// <summary>
/// Display settings of a bank package, read from the package's appData JSON.
/// </summary>
public class BankPackageAppData {
    public bool BestPrice;
    public bool MostPopular;
    public string SpriteName;
    public string Title;

    public BankPackageAppData() {
    }
}
