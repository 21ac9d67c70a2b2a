/// <summary>
/// New balances posted with BuyCoinSuccess and BuyStaminaSuccess.
/// </summary>
public class CoinGem
{
    public int Coin;
    public int Gem;
    public int Stamina;
}
