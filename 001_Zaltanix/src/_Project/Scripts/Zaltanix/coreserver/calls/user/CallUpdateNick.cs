namespace zaltanix.coreserver.calls.user
{
    public class CallUpdateNick : CallBase
    {
        public string nick;
    }
}
