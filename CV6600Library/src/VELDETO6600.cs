using System;
using System.Runtime.InteropServices;

namespace CV6600Library
{
    /// <summary>
    /// CV-6600 Reader API Function Library</summary>
	public class VELDETO6600
    {
        /// <summary>ContactLess CARD API was declared OK !</summary>
        public const byte LG_OK = 0x00;		// ContactLess CARD API was declared OK !
        /// <summary>Error in communication</summary>
        public const byte LG_PARA_ERR = 0x01;	// Error in communication
        /// <summary>Time out error</summary>
        public const byte LG_TMO_ERRO = 0x04;	// Time out error
        /// <summary>Error in query command perameter</summary>
        public const byte LG_SET_ERR = 0x05;	// Error in query command perameter
        /// <summary>Don't support query command or this command error</summary>
        public const byte LG_CMD_ERR = 0x06;	// Don't support query command or this command error
        /// <summary>Check the data error</summary>
        public const byte LG_CHKSUM_ERR = 0x07;	// Check the data error
        /// <summary>Interrupt error</summary>
        public const byte LG_INT_ERR = 0x08;	// Interrupt error
        /// <summary>Don't inducte card-no error,no error</summary>
        public const byte LG_NOTAG_ERR = 0x11;	// Don't inducte card-no error,no error
        /// <summary>CRC execute error</summary>
        public const byte LG_CRC_ERR = 0x12;	// CRC execute error
        /// <summary>Parity execute error</summary>
        public const byte LG_PARITY_ERR = 0x13;	// Parity execute error
        /// <summary>Bit count number error</summary>
        public const byte LG_BITCNT_ERR = 0x14;	// Bit count number error
        /// <summary>Byte count number error</summary>
        public const byte LG_BYTECNT_ERR = 0x15;	// Byte count number error
        /// <summary>Error in reader w/r card</summary>
        public const byte LG_CRD_ERR = 0x16;	// Error in reader w/r card
        /// <summary>Key authentication error</summary>
        public const byte LG_MF_AUTHERR = 0x20;	// Key authentication error
        /// <summary>Mifare card modle error</summary>
        public const byte LG_MF_SERNRERR = 0x21;	// Mifare card modle error
        /// <summary>Authentication have not finished</summary>
        public const byte LG_MF_NOUTHERR = 0x22;	// Authentication have not finished
        /// <summary>Error in value format</summary>
        public const byte LG_MF_VALFMT = 0x23;	// Error in value format
        /// <summary>Value execute error</summary>
        public const byte LG_MF_VAL = 0x24;	// Value execute error

        /// <summary>Page lock uncertain </summary>
        public const byte LG_BlockLocked_ERR = 0x17;	// Page lock uncertain 
        /// <summary>This order does not support </summary>
        public const byte LG_Command_unsuport = 0x18;	// This order does not support 
        /// <summary>Command format error </summary>
        public const byte LG_Commandformat_err = 0x19;	// Command format error 
        /// <summary>Key does not support </summary>
        public const byte LG_Option_unsuport = 0x1a;	// Key does not support 
        /// <summary>Unknown error </summary>
        public const byte LG_Unknown_err = 0x1b;	// Unknown error 
        /// <summary>This page does not exist </summary>
        public const byte LG_Block_notexist = 0x1c;	// This page does not exist 
        /// <summary>This page can't be locked until reader power off </summary>
        public const byte LG_Block_lockuncess = 0x1d;	// This page can't be locked until reader power off 	
        /// <summary>This flag only has read capacity. In the network card writing data, write on the back card</summary>
        public const byte LG_Flag_WRONGPARAM = 0x1f;	// This flag only has read capacity. In the network card writing data, write on the back card	

        /// <summary>Model A key</summary>
        public const byte LG_USE_KEY_A = 0x60;	//Model A key
        /// <summary>Model B key</summary>
        public const byte LG_USE_KEY_B = 0x61;	//Model B key

        /// <summary>
        /// These transport calls return short while the card and device calls return int; both are
        /// compared against the LG_ byte codes.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern short CV_SetCommunicationType(byte aType);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern short CV_UDPRun(int SvrPort);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern short CV_UDPStop();

        /// <summary>
        /// The char[] is marshaled as UTF-16 because of CharSet.Unicode, so the native side
        /// receives wide characters for the IP.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern short CV_SetRemoteIPPort(char[] ip, int port);

        /// <summary>
        /// This import gives no CharSet, unlike the others; it has no string parameters, so
        /// marshaling is the same either way.
        /// </summary>
        [DllImport("CVAPIV01.DLL")]
        public static extern int SearchAndOpenUSBPorts();

		/// <summary>
		/// VersionAPI is [Out], so it must be allocated by the caller with at least 15 bytes; the
		/// driver's result is copied back into it only after the call.
		/// </summary>
		[DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int GetVersionAPI(
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 15)] 
            [Out] byte[] VersionAPI);		// Get VersionAPI

        /// <summary>
        /// Com is passed as a byte array, so the port name must be supplied as encoded bytes; the
        /// CharSet setting applies only to string and char parameters and has no effect here.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int OpenComm([MarshalAs(UnmanagedType.LPArray)]byte[] Com, int BaudRate);		// Open Comm

		[DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int CloseComm();		// close COMM
		[DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int SetExtPort(int DeviceAddress, byte Ports);		// Enable/disable output27/28 port

		[DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int GetPort(int DeviceAddress, [Out] byte[] status);

		[DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int ActiveLED(int DeviceAddress, byte NumLED, byte ontime, byte cycle);
															
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int SetLED(int DeviceAddress, byte LEDState);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int ActiveBuzzer(int DeviceAddress, byte mode, byte pattern);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int RF_Field(int DeviceAddress, byte time);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int SetWiegandStatus(int DeviceAddress, byte status);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int ActiveWiegandMode(int DeviceAddress, byte status);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int CreateCommPort(int SerialNUM, byte CommID, int Baudrate);


		[DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int ReaderC_EXT(int DeviceAddress, byte iTime);

        /// <summary>
        /// The answer to request, the serial and the collision data are caller-owned arrays that
        /// the driver fills; the serial to select is an array too.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Request(int DeviceAddress, byte mode, [Out] byte[] ATQ);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Anticoll(int DeviceAddress, [Out] byte[] UID, [Out] byte[] Collision);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Anticoll2(int DeviceAddress, [Out] byte[] UID, [Out] byte[] Collision);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Anticoll3(int DeviceAddress, [Out] byte[] UID, [Out] byte[] Collision);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Select(int DeviceAddress, [In] byte[] UID);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Select2(int DeviceAddress, [In] byte[] UID);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Select3(int DeviceAddress, [In] byte[] UID);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Halt(int DeviceAddress, byte mode);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int SLE_Generic(int DeviceAddress, byte CRC_Flag, byte length, [In, Out] byte[] buffer);

        /// <summary>
        /// KeyAB takes LG_USE_KEY_A or LG_USE_KEY_B.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Auth(int DeviceAddress, byte KeyAB, [In] byte[] snr, byte add_blk);

        /// <summary>
        /// buffer is a caller-owned array of num_blk blocks, as in MF_HLRead, that the driver
        /// fills with the data read.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Read(int DeviceAddress, byte add_blk, byte num_blk, [Out] byte[] buffer);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Write(int DeviceAddress, byte add_blk, byte num_blk, [In] byte[] buffer);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Transfer(int DeviceAddress, byte add_blk);

        /// <summary>
        /// The name is spelled MF_Incremnet; it must match the driver's export name exactly or the
        /// call fails to bind.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Incremnet(int DeviceAddress, byte add_blk, int value);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Decrement(int DeviceAddress, byte add_blk, int value);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_Restore(int DeviceAddress, byte add_blk);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_InitValue(int DeviceAddress, byte add_blk, int value);

        /// <summary>
        /// value is passed by reference, so the value read comes back through this parameter.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_ReadValue(int DeviceAddress, byte add_blk, ref int value);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_LoadKey(int DeviceAddress, [In] byte[] Key);

        /// <summary>
        /// KeyAB takes LG_USE_KEY_A or LG_USE_KEY_B.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_LoadKeyFromEF(int DeviceAddress, byte KeyAB, byte Sector);

        /// <summary>
        /// Buffer is [In, Out], so it must already be allocated large enough for num_blk blocks
        /// before the call; the driver fills it in place and its contents are copied back on
        /// return.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int MF_HLRead(int DeviceAddress, byte mode, byte add_blk, byte num_blk,[In] byte[] snr, [In, Out] byte[] buffer);

        /// <summary>
        /// Both arrays are input only, so nothing the driver writes into them is returned; buffer
        /// must hold num_blk blocks of data.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int  MF_HLWrite(int DeviceAddress, byte mode, byte add_blk, byte num_blk,
            [In] byte[] snr, [In] byte[] buffer);   

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int MF_HLInitVal(int DeviceAddress, byte mode, byte sect_num, [In] byte[] snr, int value);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_HLInc(int DeviceAddress, byte mode, byte sect_num, [In] byte[] snr, int value);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int MF_HLDec(int DeviceAddress, byte mode, byte sect_num, [In] byte[] snr, int value);

        /// <summary>
        /// Key is input only and is expected to be 6 bytes; a shorter array is marshaled as is, so
        /// the driver could read past its end.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int MF_StoreKeyToEE(int DeviceAddress, byte KeyAB, byte Sector, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 6)] [In] byte[] Key);		// Change Key

        /// <summary>
        /// The two buffers are copied back only after the call returns; SizeConst has no effect on
        /// a plain array parameter, so the caller must allocate length with at least 1 byte and UID
        /// with at least 30 before the call or the driver writes past the managed array.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int MF_HLRequest(int DeviceAddress, byte mode,[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 1)] [Out] byte[] length,[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 30)] [Out] byte[] UID);

        /// <summary>
        /// Buffer is marshaled both ways, so it carries the outgoing data in and the reply back
        /// out; allocate at least 200 bytes and read the reply length from length[0] after the
        /// call.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int Generic_B(int DeviceAddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 1)] [Out] byte[] length, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 200)] [In, Out] byte[] buffer);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int SetFirmwareBaudrate(int DeviceAddress, byte Baudrate);

        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
		public static extern int SetDeviceAddress(int DeviceAddress, byte newAddress);

        /// <summary>
        /// Allocate at least 15 bytes before the call; the version is copied into VersionNUM on
        /// return.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int GetVersionlNum(int DeviceAddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 15)] [Out] byte[] VersionNUM);

        /// <summary>
        /// SerialNUM must be allocated with at least 6 bytes before the call.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int GetSerialNum(int DeviceAddress, int CurrentAddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 6)] [Out] byte[] SerialNUM);

        /// <summary>
        /// UserInfo is read into an 11-byte buffer.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int GetUserInfo(int DeviceAddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 11)] [Out] byte[] UserInfo);

        /// <summary>
        /// This setter declares a 12-byte buffer, one more than GetUserInfo's 11 bytes, so a buffer
        /// filled by GetUserInfo cannot be passed back unchanged.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int SetUserInfo(int DeviceAddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 12)] [In] byte[] UserInfo);

        /// <summary>
        /// The Wiegand setting data is expected to be 8 bytes.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int WiegandMode(int DeviceAddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 8)] [In] byte[] data);

        /// <summary>
        /// The logo data is expected to be 119 bytes.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int LcdDisplayLogo(int DeviceAddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 119)] [In] byte[] data);

        /// <summary>
        /// Dstring declares room for 16 bytes; length gives the count the driver should take from
        /// it.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int LcdDisplay(int DeviceAddress, byte address, byte length, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 16)] [In] byte[] Dstring);

        /// <summary>
        /// keybuffer must be allocated with at least 2 bytes before the call.
        /// </summary>
        [DllImport("CVAPIV01.dll", CharSet = CharSet.Unicode)]
        public static extern int GetKey(int DeviceAddress, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 2)] [Out] byte[] keybuffer);

	}

}
