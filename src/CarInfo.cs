/// <summary>
/// One row of the car table: object name, two display names, coin and money prices, pay point
/// number and a locked flag, which RaceConfig.IntializeLevels may clear.
/// </summary>
public class CarInfo {
    public string NameObj;
    public string NameCN;
    public string NameEN;
    public int MoneyCoin;
    public int MoneyRMB;
    public int PayPointNum;
    public bool Locked;

    public CarInfo(string nameObj, string nameCN, string nameEN, int moneyCoin, int moneyRMB, int payPointNum, bool locked) {
        this.NameObj = nameObj;
        this.NameCN = nameCN;
        this.NameEN = nameEN;
        this.MoneyCoin = moneyCoin;
        this.MoneyRMB = moneyRMB;
        this.PayPointNum = payPointNum;
        this.Locked = locked;
    }
}
