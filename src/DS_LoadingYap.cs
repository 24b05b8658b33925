/*
 * Declares two void members: one takes an optional message string, the other none.
 */
namespace OtogarSistemiMobil
{
    public interface DS_LoadingYap
    {
        void LoadingAc(string Mesaj = "");
        void LoadingKapat();
    }
}
