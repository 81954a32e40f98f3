/// <summary>
/// The account services a player can sign in with. Vendors from FACEBOOK on can be linked from
/// the settings.
/// </summary>
public enum VendorType
{
    VendorNone,
    FACEBOOK,
    VendorHuawei
}
