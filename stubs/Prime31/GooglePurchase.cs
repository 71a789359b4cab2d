// Stand-in for the Prime31 Google In-App Billing plug-in: GooglePurchase, one purchase as the store reports it.
public class GooglePurchase
{
    public string productId;
    public string originalJson;
    public string signature;
}
