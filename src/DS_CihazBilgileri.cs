/*
 * Declares a one-method contract, OpenStore, taking nothing and returning nothing.
 */
namespace OtogarSistemiMobil
{
    public interface DS_CihazBilgileri
    {
        void OpenStore();
    }
}
