/// <summary>
/// Base for pay plugins: Pay starts a pay point, the two handlers interpret result codes, and the
/// confirm dialog defaults to off.
/// </summary>
public abstract class AbstractPayPlugin 
{
    protected AbstractPayPlugin()
    {
    }

    public abstract void Pay(int payPointNum);

    public abstract bool HandleSuccessCode(string code);

    public abstract int HandleFailedCode(string codeStr);

    public virtual bool ShowConfirmDialog()
    {
        return false;
    }
}
