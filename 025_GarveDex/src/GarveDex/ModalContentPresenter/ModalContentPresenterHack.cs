/*
 * Declares the ModalContentPresenterHack class, which holds no state or behaviour of its own.
 */
namespace GarveDex.ModalContentPresenter;

public class ModalContentPresenterHack
{
    
}
