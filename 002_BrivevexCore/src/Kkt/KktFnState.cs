namespace Brivevex.Core.Kkt
{
    public enum KktFnState
    {
        /// <summary>
        /// NotFound is zero, so an unset field or default(KktFnState) reads as NotFound.
        /// </summary>
        NotFound = 0,
        /// <summary>
        /// The later members take 1 to 7 from their order, so inserting one shifts the rest.
        /// </summary>
        FnNotRegistred,
        KktRegistred,
        SendOfdWithoutFfd,
        CanReadFn,
        PrintDocument,
        OpenedShift,
        CloseShiftCheck
    }
}
