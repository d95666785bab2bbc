/*
 * Panel that shows the encrypted purchase text as a QR code and reads the code the player types;
 * PasarelaSMS decides whether it matches, and this panel reports the result through the
 * confirmation popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

public class QRSMS : TransitionUI
{
	public PasarelaSMS pasarelaSms;

	public RawImage imgQR;

	public TMP_InputField inputCode;

	[TextArea]
	public string data;

	public void MostrarQR(string data)
	{
		this.data = data;
		this.inputCode.text = string.Empty;
		this.Show();
		this.imgQR.texture = this.generateQR(data);
	}

	public Texture2D generateQR(string text)
	{
		// ZXing is asked for a 256x256 image so the returned pixel array matches the texture size,
		// which SetPixels32 requires; Apply uploads the pixels.
		Texture2D texture2D = new Texture2D(256, 256, TextureFormat.ARGB32, false);
		Color32[] pixels = QRSMS.Encode(text, texture2D.width, texture2D.height);
		texture2D.SetPixels32(pixels);
		texture2D.Apply();
		return texture2D;
	}

	private static Color32[] Encode(string textForEncoding, int width, int height)
	{
		return new ZXing.BarcodeWriter
		{
			Format = BarcodeFormat.QR_CODE,
			Options = new QrCodeEncodingOptions
			{
				Height = height,
				Width = width
			}
		}.Write(textForEncoding);
	}

	public void ButtonValidar()
	{
		// On a match the QR panel closes; on a wrong code it stays open so the player can try
		// again.
		if (this.pasarelaSms.ButtonValidarCodigo(this.inputCode.text))
		{
			this.Hide();
			this.pasarelaSms.confirmacionSMS.Mostrar("Compra realizada", delegate
			{
				this.pasarelaSms.confirmacionSMS.Hide();
			});
		}
		else
		{
			this.pasarelaSms.confirmacionSMS.Mostrar("Código inválido", delegate
			{
				this.pasarelaSms.confirmacionSMS.Hide();
			});
		}
	}

	public void ButtonBack()
	{
		this.pasarelaSms.ButtonBackQR();
	}
}
