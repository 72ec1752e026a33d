namespace ProtoBuf
{
    /// <summary>
    /// Expresses a handle to prepared sub-item storage
    /// </summary>
    public struct SubItemToken
    {
        /// <summary>
        /// Internal, so only this assembly can create a token or read its value.
        /// </summary>
        internal readonly int value;
        internal SubItemToken(int value)
        {
            this.value = value;
        }
    }
}
