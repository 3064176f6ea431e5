using GarveDex.Wpf.Extensions.WraperBase;

namespace GarveDex.Wpf.Extensions.Model
{
    /// <summary>
    /// A bindable view of a model whose wrapper properties read and set the model's properties of the same name.
    /// </summary>
    public class SimpleModelWrapper<T> : ModelWrapper<T>
    {
        public SimpleModelWrapper(T model) : base(model)
        {
        }
    }
}
