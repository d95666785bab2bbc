// The SMS purchase path, wired as the inspector wires it, for any scene that sells for real money:
// - PopupCompraCUC "PopupCompraCUC": the price (Precio), Aceptar (ActionOK) and Cancelar;
// - SmsComponent "SmsComponent": its messages from data/Sms.json; its sent_Notification calls the
//   buyer's Sent_Notification(MessageStatus) (off Android it answers RESULT_ERROR_NO_SERVICE);
// - "EsperaSMS": the overlay shown while the SMS is sent;
// - the gateway PasarelaSMS "PasarelaSMS" with AdvertenciaSMS (Texto, Atras, Descargar, Continuar),
//   QRSMS (the QR in the RawImage QR, the code field Codigo, Validar, Atras) and ConfirmacionSMS
//   (Texto, Ok).
// The panels start hidden. Use: var sms = Sms.Build(canvas, buyer); then give the buyer
// sms.popup, sms.component, sms.pasarela and sms.wait.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public class Sms
    {
        public PopupCompraCUC popup;
        public SmsComponent component;
        public PasarelaSMS pasarela;
        public GameObject wait;

        public static Sms Build(Transform canvas, MonoBehaviour buyer)
        {
            var sms = new Sms();
            sms.popup = Ui.Panel<PopupCompraCUC>("PopupCompraCUC", canvas);
            sms.popup.text_moneda = Ui.Text("Precio", sms.popup.transform);
            Ui.Button("Aceptar", sms.popup.transform, sms.popup, "ActionOK");
            Ui.Button("Cancelar", sms.popup.transform, sms.popup, "Hide");
            sms.popup.gameObject.SetActive(false);

            sms.component = Scenes.Build.Object<SmsComponent>("SmsComponent", canvas);
            Ui.Listen(sms.component.sent_Notification, buyer, "Sent_Notification");

            sms.wait = Scenes.Build.Child("EsperaSMS", canvas);
            Ui.Text("Texto", sms.wait.transform);

            var pasarela = sms.pasarela = Scenes.Build.Object<PasarelaSMS>("PasarelaSMS", canvas);
            pasarela.advertenciaSMS = Ui.Panel<AdvertenciaSMS>("AdvertenciaSMS", pasarela.transform);
            pasarela.advertenciaSMS.pasarelaSMS = pasarela;
            Ui.Text("Texto", pasarela.advertenciaSMS.transform);
            Ui.Button("Atras", pasarela.advertenciaSMS.transform, pasarela.advertenciaSMS, "ButtonBack");
            Ui.Button("Descargar", pasarela.advertenciaSMS.transform, pasarela, "ButtonDownload");
            Ui.Button("Continuar", pasarela.advertenciaSMS.transform, pasarela, "ButtonContinue");

            var qr = pasarela.qrsms = Ui.Panel<QRSMS>("QRSMS", pasarela.transform);
            qr.pasarelaSms = pasarela;
            qr.imgQR = Scenes.Build.Object<RawImage>("QR", qr.transform);
            qr.inputCode = Scenes.Build.Object<TMP_InputField>("Codigo", qr.transform);
            Ui.Button("Validar", qr.transform, qr, "ButtonValidar");
            Ui.Button("Atras", qr.transform, qr, "ButtonBack");

            var confirmacion = pasarela.confirmacionSMS = Ui.Panel<ConfirmacionSMS>("ConfirmacionSMS", pasarela.transform);
            confirmacion.pasarelaSMS = pasarela;
            confirmacion.text = Scenes.Build.Object<TextMeshProUGUI>("Texto", confirmacion.transform);
            Ui.Button("Ok", confirmacion.transform, confirmacion, "ButtonOK");
            foreach (var panel in new TransitionUI[] { pasarela.advertenciaSMS, qr, confirmacion })
                panel.gameObject.SetActive(false);

            Data.Apply("Sms", canvas);
            return sms;
        }
    }
}
