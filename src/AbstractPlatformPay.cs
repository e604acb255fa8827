public abstract class AbstractPlatformPay 
{
    protected AbstractPlatformPay()
    {
    }
}
