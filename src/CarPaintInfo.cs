/*
 * Holds a paint colour together with its coin price, money price and pay point number.
 */
using UnityEngine;

public class CarPaintInfo {
    public int MoneyCoin;
    public int MoneyRMB;
    public int PayPointNUm;
    public Color color;

    public CarPaintInfo(Color color, int moneyCoin, int moneyRMB, int payPointNum) {
        this.color = color;
        this.MoneyCoin = moneyCoin;
        this.MoneyRMB = moneyRMB;
        this.PayPointNUm = payPointNum;
    }
}
