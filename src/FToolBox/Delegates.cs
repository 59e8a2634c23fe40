namespace FToolBox
{
    //无参事件回调
    public delegate void FTEventCallback();

    //带事件上下文的回调，context.data为触发时传入的参数
    public delegate void FTEventCallbackWithContext(FTEventContext context);
}
