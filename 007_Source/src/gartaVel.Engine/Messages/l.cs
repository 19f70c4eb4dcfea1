namespace gartaVel.Engine.Messages
{
    /// <summary>
    /// A message that carries one result value.
    /// </summary>
    public class l<T>
    {
        public T Result { get; set; }

        public l(T result)
        {
            Result = result;
        }
    }
}
