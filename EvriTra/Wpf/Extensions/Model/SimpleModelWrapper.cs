using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.Wpf.Extensions.Model
{
    /// <summary>
    /// A view model over one model object; its properties write through to the model's fields.
    /// </summary>
    public class SimpleModelWrapper<T> : BindableBase
    {
        public SimpleModelWrapper(T model)
        {
            Model = model;
        }

        public T Model { get; }
    }
}
