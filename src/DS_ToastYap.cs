/*
 * Declares two void members: one takes a required message string, one none.
 */
namespace OtogarSistemiMobil
{
    public interface DS_ToastYap
    {
        void ToastYap(string Mesaj);
        void ToastIptalEt();
    }
}
