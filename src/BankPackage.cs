/*
 * Extends the base package setup with two optional badges; each is shown only when its app-data
 * flag is set and its object is assigned.
 */
using UnityEngine;
public class BankPackage : BankPackageBase
{
    [SerializeField]
    protected GameObject MostPopular;
    [SerializeField]
    protected GameObject BestPrice;

    protected override void InitAppData(BankPackageAppData appData)
    {
        base.InitAppData(appData);
        if (appData.BestPrice && BestPrice != null)
        {
            BestPrice.SetActive(true);
            // Moves the badge onto the package's own world position.
            BestPrice.transform.position = transform.position;
        }
        if (appData.MostPopular && MostPopular != null)
        {
            MostPopular.SetActive(true);
            MostPopular.transform.position = transform.position;
        }
    }
}
