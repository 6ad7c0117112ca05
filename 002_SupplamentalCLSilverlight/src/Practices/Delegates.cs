namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>
    /// Represents the method that invokes a callback (bubbling action) 
    /// </summary>
    /// <param name="a_frame">The callback (bubbling action) context frame</param>
    public delegate void CallbackAction(CallbackFrame a_frame);

    /// <summary>
    /// Represents the method that invokes a callback (bubbling action) 
    /// </summary>
    /// <param name="a_frame">The callback (bubbling action) context frame</param>
    /// <param name="a_payload">Payload object if desired</param>
    public delegate void CallbackAction<TPayload>(CallbackFrame<TPayload> a_frame, TPayload a_payload);
}
