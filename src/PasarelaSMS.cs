/*
 * Alternative purchase flow. Show stores the success, error and cancel callbacks and opens the
 * warning panel. Continuing builds a text from the 4-digit validation code and the purchase info,
 * encrypts it and shows it as a QR code; entering the matching code runs success and draws a new
 * code. Success, error and cancel each end with ResetActions, so a callback set fires at most
 * once.
 */
using System;
using System.Security.Cryptography;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Events;

public class PasarelaSMS : MonoBehaviour
{
	public UnityEvent onCompraIncorrecta;

	public AdvertenciaSMS advertenciaSMS;

	public ConfirmacionSMS confirmacionSMS;

	public QRSMS qrsms;

	private Action success;

	private Action error;

	private Action cancel;

	private string infoSend;

	public ObscuredString codeValid;

	private int lengthCode = 4;

	[TextArea]
	public string dirApkPasarela = "http://google.com";

	public void InitTransition()
	{
		this.advertenciaSMS.InitTransition(false);
		this.qrsms.InitTransition(false);
		this.confirmacionSMS.InitTransition(false);
	}

	private void Awake()
	{
		this.GenerateCodeValidation();
	}

	public void Show(string infoSend, Action success, Action error, Action cancel)
	{
		this.success = success;
		this.error = error;
		this.cancel = cancel;
		this.infoSend = infoSend;
		this.advertenciaSMS.Show();
		this.qrsms.Hide();
	}

	public void ButtonContinue()
	{
		this.advertenciaSMS.Hide();
		// With code "0471" and info "X", the text encrypted is "0471|Coliseum|X".
		string data = (string)this.codeValid + "|Coliseum|" + this.infoSend;
		data = MD5.Encriptar(data);
		this.qrsms.MostrarQR(data);
	}

	public void ButtonDownload()
	{
		Application.OpenURL(this.dirApkPasarela);
	}

	public void ButtonBackQR()
	{
		this.qrsms.Hide();
		this.advertenciaSMS.Show();
	}

	public void ButtonBackAdvertencia()
	{
		this.advertenciaSMS.Hide();
		if (this.cancel != null)
		{
			this.cancel();
		}
		this.ResetActions();
	}

	public bool ButtonValidarCodigo(string codigoPublico)
	{
		if (codigoPublico.Equals((string)this.codeValid))
		{
			// Drawing a new code right after a match means the same code will not validate a
			// second purchase.
			this.GenerateCodeValidation();
			this.CompraSuccess();
			return true;
		}
		this.onCompraIncorrecta.Invoke();
		return false;
	}

	public void CompraSuccess()
	{
		if (this.success != null)
		{
			this.success();
		}
		this.ResetActions();
	}

	public void CompraError()
	{
		if (this.error != null)
		{
			this.error();
		}
		this.ResetActions();
	}

	private void ResetActions()
	{
		this.error = null;
		this.success = null;
		this.cancel = null;
	}

	/// <summary>
	/// Builds lengthCode decimal digits from cryptographic random bytes; bytes 250 to 255 are
	/// redrawn so 0 to 249 map evenly, 25 values per digit (137 gives 7). Leading zeros stay
	/// because digits are appended as text.
	/// </summary>
	public void GenerateCodeValidation()
	{
		string str = string.Empty;
		using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
		{
			byte[] buffer = new byte[1];
			for (int i = 0; i < this.lengthCode; i++)
			{
				do
				{
					rng.GetBytes(buffer);
				}
				while (buffer[0] >= 250);
				str += buffer[0] % 10;
			}
		}
		this.codeValid = str;
	}
}
