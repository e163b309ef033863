/*
 * Keeps tick offsets between the device clock and a reference clock, set from server epoch seconds
 * or from an NTP query. UtcNow and Now apply these offsets to the device's current time.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;

public class MyDateTime : MonoBehaviour
{
	private static DateTime s_NTPDateTime = DateTime.MinValue;
	private static long s_DeviationTicks = 0;
	private static long s_OffsetDeviationTicks = 0;
	private static string[] servers = new string[]{
		"time.nist.gov"
		,"time.stdtime.gov.tw"
		,"tock.stdtime.gov.tw"
		,"watch.stdtime.gov.tw"
		,"clock.stdtime.gov.tw"
		,"tick.stdtime.gov.tw"
	};

	// Use this for initialization
	void Start ()
	{	        
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public static void SetServerUtcSeconds(long seconds, long seconds_offset)
	{
		DateTime date = ConvertUnixTime (seconds);
		DateTime date_offset = ConvertUnixTime (seconds + seconds_offset);

		// Example: if the server is 5 seconds ahead, this is 50,000,000 ticks, and UtcNow returns
		// device time plus 5 seconds.
		s_DeviationTicks = (date - DateTime.UtcNow).Ticks;
		// Compares server seconds shifted by seconds_offset with device local time, so Now follows
		// the server's offset rather than the device's time zone.
		s_OffsetDeviationTicks = (date_offset - DateTime.Now).Ticks;

		Debug.Log ("My Date Time(UTC) Fixed From : " + DateTime.UtcNow + " , To : " + date + " , Fixed Seconds : " + ConvertTicksToSeconds (s_DeviationTicks).ToString ("0.00"));
		Debug.Log ("My Date Time(Now) Fixed From : " + DateTime.Now + " , To : " + Now);
	}

	public static DateTime UtcNow
	{
		get
		{
			return DateTime.UtcNow.AddTicks(s_DeviationTicks);
		}
	}

	public static DateTime Now
	{
		get
		{
			return DateTime.Now.AddTicks(s_OffsetDeviationTicks);
		}
	}

	protected static void GetNtpTime()
	{
		byte[] ntpData = new byte[48];
		ntpData[0] = 0x1B;

		// Only the first server name and its first address are used. A receive that exceeds the
		// 3-second timeout throws after finally closes the socket.
		IPAddress[] addresses = Dns.GetHostEntry(servers[0]).AddressList;

		IPEndPoint ipEndPoint = new IPEndPoint (addresses[0], 123);
		Socket socket = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
		socket.ReceiveTimeout = 3000;

		try
		{
			socket.Connect (ipEndPoint);
			socket.Send (ntpData);
			socket.Receive (ntpData);
		}
		finally
		{
			socket.Close ();
		}

		// Bytes 40–47 of the reply are the NTP transmit timestamp: big-endian seconds since 1900,
		// then a 32-bit fraction of a second.
		ulong intPart = BitConverter.ToUInt32 (ntpData, 40);
		ulong fractPart = BitConverter.ToUInt32 (ntpData, 44);

		intPart = SwapEndianness (intPart);
		fractPart = SwapEndianness (fractPart);

		// The fraction is scaled by 1000/2^32, so 0x80000000 adds 500 ms.
		var milliseconds = intPart * 1000UL + (fractPart * 1000UL) / 0x100000000UL;

		s_NTPDateTime = (new DateTime (1900, 1, 1)).AddMilliseconds ((long)milliseconds);

		// Only the UTC deviation changes here; Now keeps its earlier offset.
		s_DeviationTicks = s_NTPDateTime.Ticks - DateTime.UtcNow.Ticks;

		Debug.Log ("NTP Server UTC Time : " + s_NTPDateTime.ToString () + " , Local UTC Time : " + DateTime.Now.ToString () + " , Deviation Ticks : " + s_DeviationTicks);
	}

	protected static uint SwapEndianness(ulong x)
	{
		// Reverses the low four bytes; for example, 0x11223344 becomes 0x44332211.
		return (uint)(((x & 0x000000ff) << 24) +
		              ((x & 0x0000ff00) << 8) +
		              ((x & 0x00ff0000) >> 8) +
		              ((x & 0xff000000) >> 24));
	}

	// seconds: epoch time in second
	public static DateTime ConvertUnixTime(long seconds)
	{
		DateTime date = new DateTime (1970, 1, 1);
		return date.AddSeconds (seconds);
	}

	public static DateTime ToServerUtcTime(DateTime date)
	{		
		return date.ToUniversalTime ().AddTicks (-(s_OffsetDeviationTicks - s_DeviationTicks));
	}
	
	public static double ConvertTicksToSeconds(long ticks)
	{
		// A tick is 100 ns, so 10,000,000 ticks give 1.0.
		return 0.0000001 * ticks;
	}


}
