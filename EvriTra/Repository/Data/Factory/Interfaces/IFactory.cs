namespace EvriTra.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Builds a new T.
    /// </summary>
    public interface IFactory<T>
    {
        T Construct();
    }

    /// <summary>
    /// Builds a new T from an argument.
    /// </summary>
    public interface IFactory<T, TArgument>
    {
        T Construct(TArgument argument);
    }
}
