/*
 * Declares managed entry points into casmcard.dll and a set of smart-card constants. The entry
 * points cover contexts, reader and card administration, memory-card chip commands, I2C and MIFARE
 * commands, plus kernel32's FormatMessageA. Handles pass through plain uint values.
 * CasEstablishContext writes a context into phContext, and calls such as CasConnectA take that
 * context and write a card handle into phCard. Every chip command and MIFARE call then takes that
 * card handle. Each native call returns a uint status. The numeric constants are int fields that
 * callers cast to uint before passing. ParseMultistring splits zero-separated name lists such as
 * reader-group output into a string array.
 */
using System;
using System.Runtime.InteropServices;

namespace CV2200Library
{
	/// <summary>
	/// Apart from the private reader-group strings and ParseMultistring, every member is static, so
	/// the native calls need no instance. Only ParseMultistring needs an object.
	/// </summary>
	public class VELDETO2200
	{
		// constants are from the toplevel header file winscard.h



		// constants
		public const long lngNull = 0L;

		//------------- Connection Routines -------------//

		[DllImport("casmcard.dll")]
		public static extern uint CasEstablishContext(uint dwScope, uint pvReserved1,
											uint pvReserved2, ref uint phContext);

		/// <summary>
		/// Takes the handle that CasEstablishContext wrote into its ref phContext argument.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasReleaseContext(uint hContext);

		/// <summary>
		/// Both the context and the memory value are passed as plain 32-bit uint values. The call
		/// hands over a number, not a managed buffer.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasFreeMemory(uint hContext, uint pvMem);

		/// <summary>
		/// Takes a context handle rather than a card handle, unlike the disconnect and transaction
		/// calls below.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasCancel(uint hContext);

		/// <summary>
		/// pdwActiveProtocol is passed by reference, so native code can replace it. The caller
		/// reads the new value afterwards and can compare it with the SCARD_PROTOCOL_ fields.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasReconnect(uint hCard, uint dwShareMode,
							uint dwPreferredProtocols, uint dwInitialization,
							    ref uint pdwActiveProtocol);

		/// <summary>
		/// dwDisposition takes one of the end-of-session values declared further down, 0 to 3, each
		/// cast from int to uint.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasDisconnect(uint hCard, uint dwDisposition);

		/// <summary>
		/// Takes only the card handle. CasEndTransaction below takes the same handle plus a
		/// disposition value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasBeginTransaction(uint hCard);

		[DllImport("casmcard.dll")]
		public static extern uint CasEndTransaction(uint hCard, uint dwDisposition);

		/// <summary>
		/// Each ref byte sends native code the address of one element, so callers pass the first
		/// element of an array. The matching size argument must not exceed the array length. An int
		/// constant such as IOCTL_SMARTCARD_GET_STATE needs a cast to uint for dwControlCode.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasControl(uint hCard, uint dwControlCode,
						ref byte pvInBuffer,
						uint cbInBufferSize,
						ref byte pvOutBuffer, uint cbOutBufferSize,
							ref uint pcbBytesReturned);

		/// <summary>
		/// pcbAttrLen is in/out: the caller sets it to the capacity of the array whose first
		/// element is pbAttr, and native code may overwrite it. dwAttrId takes a SCARD_ATTR_ value
		/// cast to uint.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasGetAttrib(uint hCard, uint dwAttrId,
					ref byte pbAttr,
					ref uint pcbAttrLen);

		/// <summary>
		/// Unlike CasGetAttrib, the length goes by value here, since native code only reads
		/// cbAttrLen bytes starting at pbAttr.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasSetAttrib(uint hCard, uint dwAttrId,
						ref byte pbAttr, uint cbAttrLen);

// Administration Routines

		[DllImport("casmcard.dll")]
		public static extern uint CasListReaderGroupsA(uint hContext, ref byte mszGroups,
							    ref uint pcchGroups);

		/// <summary>
		/// mszReaders is passed as ref byte, the byte-buffer form of CasListCardsA3: native code
		/// writes the reader names into a caller-owned byte array of at least pcchReaders bytes,
		/// starting at the element passed.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasListReadersA(uint SCARDCONTEXT, string mszGroups,
					ref byte mszReaders,
					ref uint pcchReaders);

		/// <summary>
		/// A C# string parameter is marshalled inward only, as an ANSI string by DllImport's
		/// default. Text that native code places in mszCards therefore does not reach the caller.
		/// CasListCardsA3 takes a byte buffer for that.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasListCardsA(uint hContext, ref byte pbAtr,
				ref Guid rgguidInterfaces, uint cguidInterfaceCount,
				string mszCards,  ref uint	pcchCards);

		/// <summary>
		/// Binds the same native CasListCardsA export. It declares pbAtr and rgguidInterfaces as
		/// uint, so a caller can pass 0 where CasListCardsA needs a ref to a real variable.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "CasListCardsA")]
		public static extern uint CasListCardsA2(uint hContext, uint pbAtr,
			uint rgguidInterfaces, uint cguidInterfaceCount,
			string mszCards,  ref uint	pcchCards);

		/// <summary>
		/// A third binding of CasListCardsA: the two filter arguments are uint as in
		/// CasListCardsA2, and mszCards is a ref byte buffer. Native output lands in the caller's
		/// array and pcchCards can report the size.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "CasListCardsA")]
		public static extern uint CasListCardsA3(uint hContext, uint pbAtr,
			uint rgguidInterfaces, uint cguidInterfaceCount,
			ref byte mszCards,  ref uint	pcchCards);

		/// <summary>
		/// ref Guid passes one Guid's address; passing the first element of a Guid array lets
		/// native code fill several. pcguidInterfaces carries the count in and out.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasListInterfacesA(uint hContext, string szCard,
				ref Guid pguidInterfaces,
				ref uint pcguidInterfaces);

		/// <summary>
		/// Writes one provider Guid into the caller's variable through the ref argument.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasGetProviderIdA(uint hContext, string szCard,
					    ref Guid pguidProviderId);

		/// <summary>
		/// szProvider is a byte buffer with an in/out length, the same pattern as CasListReadersA.
		/// The name comes back as bytes for the caller to decode.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasGetCardTypeProviderNameA(uint hContext,
				string szCardName, uint dwProviderId,
			    ref byte szProvider, ref uint pcchProvider);

		/// <summary>
		/// The group name goes out as an ANSI string. CasForgetReaderGroupA takes the same pair of
		/// arguments.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasIntroduceReaderGroupA(uint hContext, string szGroupName);

		[DllImport("casmcard.dll")]
		public static extern uint CasForgetReaderGroupA(uint hContext, string szGroupName);

		/// <summary>
		/// Takes a reader name and a device name, both as ANSI strings. CasForgetReaderA below
		/// needs only the reader name.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasIntroduceReaderA(uint hContext, string szReaderName,
								string szDeviceName);

		[DllImport("casmcard.dll")]
		public static extern uint CasForgetReaderA(uint hContext, string szReaderName);

		/// <summary>
		/// Shares its argument order (context, reader, group) with CasRemoveReaderFromGroupA.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasAddReaderToGroupA(uint hContext, string szReaderName,
					 string szGroupName);

		[DllImport("casmcard.dll")]
		public static extern uint CasRemoveReaderFromGroupA(uint hContext, string szReaderName,
								string szGroupName);

		/// <summary>
		/// One cbAtrLen covers both pbAtr and pbAtrMask, so both arrays need at least that many
		/// bytes. dwInterfaceCount says how many Guids follow pguidInterfaces.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasIntroduceCardTypeA(uint hContext,  string szCardName,
						    ref Guid pguidPrimaryProvider,
						    ref Guid pguidInterfaces,
						    uint dwInterfaceCount,
							ref byte pbAtr, ref byte pbAtrMask, uint cbAtrLen);

		/// <summary>
		/// Unlike CasGetCardTypeProviderNameA, the provider name here goes out as a string rather
		/// than a byte buffer.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasSetCardTypeProviderNameA(uint hContext,
					string szCardName, uint dwProviderId,
						string szProvider);

		[DllImport("casmcard.dll")]
		public static extern uint CasForgetCardTypeA(uint hContext, string szCardName);

		/// <summary>
		/// The value written into phCard is the card handle that every chip, I2C and MIFARE call in
		/// this class takes as its first argument. dwShareMode takes an SCARD_SHARE_ value and
		/// dwPreferredProtocols an SCARD_PROTOCOL_ mask, both cast to uint.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasConnectA(uint hContext, string szReader,
						uint dwShareMode,
						uint dwPreferredProtocols,
							ref uint phCard, ref uint pdwActiveProtocol);


		/// <summary>
		/// Fills two caller buffers, reader names and ATR bytes, each with its own in/out length.
		/// It also reports state and protocol through ref uint values.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint CasStatusA(uint hCard, ref byte mszReaderNames,
					ref uint pcchReaderLen, ref uint pdwState,
					ref uint pdwProtocol, ref byte pbAtr,
							  ref uint pcbAtrLen);



		//------------- Memory Card Commands -------------//


		// these routines are for SLE 4432

		[DllImport("casmcard.dll")]
		public static extern uint SLE4432_Read_Main_Memory(uint hCard, ref byte RecvBuffer,
						    uint StartAddr, ref uint RecvBufferLength);

		/// <summary>
		/// SendBufferLength is by value because native code only reads the bytes starting at
		/// SendBuffer, while the read call beside it takes its length by reference.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4432_Update_Main_Memory(uint hCard, ref byte SendBuffer,
						    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Same signature as SLE4432_Update_Main_Memory, bound to the separately exported name
		/// ending in A.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "SLE4432_Update_Main_MemoryA")]
		public static extern uint SLE4432_Update_Main_MemoryA(uint hCard, ref byte SendBuffer,
						    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Takes no length or start address. The size of the buffer behind RecvBuffer is not passed
		/// to native code, so the caller sizes it.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4432_Read_Protection_Memory(uint hCard, ref byte RecvBuffer);

		/// <summary>
		/// Write counterpart with start address and length, unlike the read call above.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4432_Write_Protection_Memory(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		// these routines are for SLE 4442

		[DllImport("casmcard.dll")]
		public static extern uint SLE4442_Read_Main_Memory(uint hCard, ref byte RecvBuffer,
							    uint StartAddr, ref uint RecvBufferLength);

		/// <summary>
		/// Same argument shape as the SLE4432 update call: handle, source buffer, start address,
		/// byte count.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4442_Update_Main_Memory(uint hCard, ref byte SendBuffer,
						    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Binds the A-suffixed export with the same signature as SLE4442_Update_Main_Memory.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "SLE4442_Update_Main_MemoryA")]
		public static extern uint SLE4442_Update_Main_MemoryA(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Like the SLE4432 version, no length is passed.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4442_Read_Protection_Memory(uint hCard, ref byte RecvBuffer);

		/// <summary>
		/// Write counterpart of the protection-memory read, taking start address and length.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4442_Write_Protection_Memory(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Single-buffer read with no length, the same shape as the protection-memory read.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4442_Read_Security_Memory(uint hCard, ref byte RecvBuffer);

		/// <summary>
		/// Security-memory update uses the same buffer, address and length shape as the main-memory
		/// update.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4442_Update_Security_Memory(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// The three code bytes go by value as separate arguments, not as an array.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4442_Compare_Verification_Data(uint hCard, byte PSC1,
							    byte PSC2, byte PSC3);

		// these routines are for SLE 4418

		[DllImport("casmcard.dll")]
		public static extern uint SLE4418_Write_Data_With_Protect_Bit(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// The A-suffixed export, with the same signature as SLE4418_Write_Data_With_Protect_Bit.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "SLE4418_Write_Data_With_Protect_BitA")]
		public static extern uint SLE4418_Write_Data_With_Protect_BitA(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Same shape as the protect-bit write but bound to a different export.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4418_Write_Data_Without_Protect_Bit(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// A-suffixed variant of SLE4418_Write_Data_Without_Protect_Bit.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "SLE4418_Write_Data_Without_Protect_BitA")]
		public static extern uint SLE4418_Write_Data_Without_Protect_BitA(uint hCard,ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Same buffer, address and length shape as the data writes.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4418_Write_Protect_Bit(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Fills two caller buffers, data and protect information, but carries only one length.
		/// ProtectBuffer's size is not passed.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4418_Read_Data_With_Protect_Bit(uint hCard, ref byte RecvBuffer,
							ref byte ProtectBuffer, uint StartAddr,
							    ref uint RecvBufferLength);

		/// <summary>
		/// Single-buffer read with an in/out length.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4418_Read_Data_Without_Protect_Bit(uint hCard, ref byte RecvBuffer,
							    uint StartAddr, ref uint RecvBufferLength);

		// these routines are for SLE 4428

		[DllImport("casmcard.dll")]
		public static extern uint SLE4428_Write_Data_With_Protect_Bit(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// A-suffixed export of the SLE4428 protect-bit write.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "SLE4428_Write_Data_With_Protect_BitA")]
		public static extern uint SLE4428_Write_Data_With_Protect_BitA(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Mirrors the SLE4418 call of the same name.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4428_Write_Data_Without_Protect_Bit(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// A-suffixed variant of SLE4428_Write_Data_Without_Protect_Bit.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "SLE4428_Write_Data_Without_Protect_BitA")]
		public static extern uint SLE4428_Write_Data_Without_Protect_BitA(uint hCard,ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Same shape as the SLE4418 protect-bit write.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4428_Write_Protect_Bit(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Two buffers and one length, as in the SLE4418 version.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4428_Read_Data_With_Protect_Bit(uint hCard, ref byte RecvBuffer,
							ref byte ProtectBuffer, uint StartAddr,
							    ref uint RecvBufferLength);

		/// <summary>
		/// Single-buffer read with an in/out length.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4428_Read_Data_Without_Protect_Bit(uint hCard, ref byte RecvBuffer,
							    uint StartAddr, ref uint RecvBufferLength);

		/// <summary>
		/// Two code bytes by value, where the SLE4442 compare takes three.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4428_PSC_Verification(uint hCard, byte PSC1, byte PSC2);

		// these routines are for SLE 4404

		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Read_Memory(uint hCard, ref byte RecvBuffer,
							    uint StartAddr, ref uint RecvBufferLength);

		/// <summary>
		/// Same shape as SLE4404_Read_Memory but bound to a separate export.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Read_User_Memory(uint hCard, ref byte RecvBuffer,
							    uint StartAddr, ref uint RecvBufferLength);

		/// <summary>
		/// Two code bytes by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Compare_User_Code(uint hCard, byte Code1, byte Code2);

		/// <summary>
		/// Four code bytes by value, where Compare_User_Code takes two.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Compare_Memory_Code(uint hCard, byte Code1, byte Code2,
									byte Code3, byte Code4);

		/// <summary>
		/// Buffer, start address and length by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Write_Memory(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Takes only an address and a length, with no data buffer.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Erase_Memory(uint hCard, uint StartAddr, uint EraseLength);

		/// <summary>
		/// A-suffixed export with the same signature as SLE4404_Write_Memory.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "SLE4404_Write_MemoryA")]
		public static extern uint SLE4404_Write_MemoryA(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Same shape as the memory write.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Write_User_Memory(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// A-suffixed variant of the user-memory write.
		/// </summary>
		[DllImport("casmcard.dll", EntryPoint = "SLE4404_Write_User_MemoryA")]
		public static extern uint SLE4404_Write_User_MemoryA(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Takes only the card handle; SLE4404_Exit_Test_Mode below has the same signature.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Enter_Test_Mode(uint hCard);

		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Exit_Test_Mode(uint hCard);

		/// <summary>
		/// Takes only the card handle and returns a status.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4404_Blow_Fuse(uint hCard);

		// these routines are for SLE 4406

		[DllImport("casmcard.dll")]
		public static extern uint SLE4406_Read_Memory(uint hCard, ref byte RecvBuffer,
							    uint StartAddr, ref uint RecvBufferLength);

		/// <summary>
		/// Same buffer, address and length shape as the other chip writes.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4406_Write_Memory(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// The parameter named SendBuffer is the only buffer, with no length. Native code receives
		/// its address.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4406_Read_Counter_Stages(uint hCard, ref byte SendBuffer);

		/// <summary>
		/// Stage number and data byte go by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4406_Write_Counter_Stage(uint hCard, byte Stage, byte Data);

		/// <summary>
		/// Takes one byte, BitAddr, by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4406_Reload(uint hCard, byte BitAddr);

		// these routines are for SLE 4436

		[DllImport("casmcard.dll")]
		public static extern uint SLE4436_Read_Memory(uint hCard, ref byte RecvBuffer,
							    uint StartAddr, ref uint RecvBufferLength);

		/// <summary>
		/// Identical shape to SLE4406_Write_Memory.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4436_Write_Memory(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// No length, like the SLE4406 counter read.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4436_Read_Counter_Stages(uint hCard, ref byte SendBuffer);

		/// <summary>
		/// Stage and data bytes by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4436_Write_Counter_Stage(uint hCard, byte Stage, byte Data);

		/// <summary>
		/// Single BitAddr byte by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4436_Reload(uint hCard, byte BitAddr);

		/// <summary>
		/// Three code bytes by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4436_Verify_Transport_Code(uint hCard, byte Code1,
							    byte Code2, byte Code3);

		/// <summary>
		/// ReturnCode and Code are by reference, so native code can write into the caller's
		/// variables. Key and ClockPulse go by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE4436_Authentication(uint hCard, ref byte ReturnCode,
							    byte Key, byte ClockPulse, ref byte Code);

		// these routines are for SLE 5536

		[DllImport("casmcard.dll")]
		public static extern uint SLE5536_Read_Memory(uint hCard, ref byte RecvBuffer,
							    uint StartAddr, ref uint RecvBufferLength);

		/// <summary>
		/// The SLE5536 group repeats every SLE4436 signature, with each declaration bound to its
		/// own SLE5536 export name.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE5536_Write_Memory(uint hCard, ref byte SendBuffer,
							    uint StartAddr, uint SendBufferLength);

		/// <summary>
		/// Counter read with no length.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE5536_Read_Counter_Stages(uint hCard, ref byte SendBuffer);

		/// <summary>
		/// Stage and data by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE5536_Write_Counter_Stage(uint hCard, byte Stage, byte Data);

		/// <summary>
		/// BitAddr by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE5536_Reload(uint hCard, byte BitAddr);

		/// <summary>
		/// Three code bytes by value.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE5536_Verify_Transport_Code(uint hCard, byte Code1,
							    byte Code2, byte Code3);

		/// <summary>
		/// Same by-reference ReturnCode and Code as the SLE4436 authentication call.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint SLE5536_Authentication(uint hCard, ref byte ReturnCode,
							    byte Key, byte ClockPulse, ref byte Code);

		// these routines are for I2C cards

		[DllImport("casmcard.dll")]
		public static extern uint I2C_Read_Memory(uint hCard, byte ReadCommand,
							    uint StartAddr, ref byte RecvBuffer,
							    ref uint RecvBufferLength, byte Dummy,
							    byte AddrByteNum);

		/// <summary>
		/// Unlike I2C_Read_Memory, this call takes no Dummy byte. Both take the address width as
		/// AddrByteNum and a command byte before the address.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint I2C_Write_Memory(uint hCard, byte WriteCommand,
							    uint StartAddr, ref byte SendBuffer,
							    uint SendBufferLength, byte AddrByteNum);

		/// <summary>
		/// Takes only the card handle; I2C_ClearMode has the same signature.
		/// </summary>
		[DllImport("casmcard.dll")]
		public static extern uint I2C_SetMode(uint hCard);

		[DllImport("casmcard.dll")]
		public static extern uint I2C_ClearMode(uint hCard);

		//------------- MIFARE Card Commands -------------//

		[DllImport("casmcard.dll", SetLastError=true)]
		public static extern uint CasCLGetSN(uint phCard,
					[MarshalAs(UnmanagedType.LPArray)] byte[] Mifare_SN,
					uint cbCSNBufferSize, out uint Mifare_Len);

		/// <summary>
		/// SetLastError lets a caller read the native error with Marshal.GetLastWin32Error right
		/// after the call. The Mifare_SN parameter has the same name as the array CasCLGetSN fills,
		/// so that array can be passed straight in.
		/// </summary>
		[DllImport("casmcard.dll", SetLastError=true)]
		public static extern uint CasMifareAuth(uint phCard, byte bKeyType,
							byte bBlockNumber,
							byte [] baKey,
			[MarshalAs(UnmanagedType.LPArray)] byte[] Mifare_SN);

		/// <summary>
		/// The byte[] is pinned for the call, so bytes native code writes into baRBufBlock are
		/// visible afterwards. No size is passed.
		/// </summary>
		[DllImport("casmcard.dll", SetLastError=true)]
		public static extern uint CasMifareReadBlock(uint phCard, byte bBlockNumber,
				[MarshalAs(UnmanagedType.LPArray)] byte[] baRBufBlock);

		/// <summary>
		/// Same signature as the block read, with the array as the source.
		/// </summary>
		[DllImport("casmcard.dll", SetLastError=true)]
		public static extern uint CasMifareWriteBlock(uint phCard, byte bBlockNumber,
				[MarshalAs(UnmanagedType.LPArray)] byte[] baRBufBlock);

		/// <summary>
		/// Takes only a block number and a uint value, the same shape as CasMifareDecrement.
		/// </summary>
		[DllImport("casmcard.dll", SetLastError=true)]
		public static extern uint CasMifareIncrement (uint phCard, byte bBlockNumber,
								uint iValue);

		/// <summary>
		/// Takes only the block number.
		/// </summary>
		[DllImport("casmcard.dll", SetLastError=true)]
		public static extern uint CasMifareTransfer(uint phCard, byte bBlockNumber);

		/// <summary>
		/// Mirror of CasMifareIncrement's signature.
		/// </summary>
		[DllImport("casmcard.dll", SetLastError=true)]
		public static extern uint CasMifareDecrement(uint phCard, byte bBlockNumber, uint iValue);

		//------------- General -------------//

		[DllImport("kernel32.dll", EntryPoint="FormatMessageA")]
		public static extern uint FormatMessageA(uint dwFlags,
								 IntPtr lpSources,
								 uint dwMessageId,
								 uint dwLanguageId,
								 ref byte lpBuffer, uint nSize,
								 IntPtr Arguments);

		/// <summary>
		/// Splits a zero-separated list into names and returns a string[] boxed as object.
		/// intReaderCount is in/out: on entry it sizes the array, on return it holds the number of
		/// names found. The caller must pass at least that many slots. Trace with "A\0BC\0\0" and
		/// 4: it returns ["A","BC",null,null] and sets the count to 2. Text after the last zero is
		/// not returned as a name.
		/// </summary>
		public object ParseMultistring(ref string strMultistring, ref int intReaderCount)
		{
			string n, mszGroups1;
			// Sized from the count passed in, before that variable is reset below. Unfilled slots
			// stay null.
			string[] rgszReaderGroups = new string[intReaderCount];
			n = "";
			// Only this local copy is cut down in the loop, so the caller's string keeps its
			// value.
			mszGroups1 = strMultistring;
			// From here on the ref variable counts names and becomes the result the caller sees.
			intReaderCount=0;
			// lastBytePos is the 1-based position of the first zero byte, 0 when there is none. The
			// loop runs while a name stands before it, and stops at the empty name that ends the
			// multistring.
			int lastBytePos = mszGroups1.IndexOf('\0') + 1;

			while (lastBytePos > 1 )
			{
				// Takes the characters before the zero. The next assignment reduces to
				// Substring(lastBytePos) and drops the name and its zero; with "A\0BC\0\0" the
				// name is "A" and "BC\0\0" is left.
				n = mszGroups1.Substring(0,lastBytePos-1);
				// Throws IndexOutOfRangeException once more names arrive than the slots sized from
				// the incoming count.
				rgszReaderGroups[intReaderCount] = n;

				//reduce the string in the firs strMultistring position
				mszGroups1 = mszGroups1.Substring(mszGroups1.Length - (mszGroups1.Length - (lastBytePos +1) + 1));

				//get the first byte position from the multistring
				lastBytePos = mszGroups1.IndexOf('\0') + 1;

				//increase the count of retrieve readers
				intReaderCount = intReaderCount +1;

			}
			// The array length stays the incoming count, not the number of names found.
			return rgszReaderGroups;
		}

		/// <summary>
		/// Reader-group names; being private instance fields, they are reachable only from code
		/// inside this class.
		/// </summary>
		private string SCARD_ALL_READERS = "SCard$AllReaders";
		private string SCARD_DEFAULT_READERS = "SCard$DefaultReaders";
		private string SCARD_LOCAL_READERS = "SCard$LocalReaders";
		private string SCARD_SYSTEM_READERS = "SCard$SystemReaders";

		// SCARD_SCOPE_
		public static int SCARD_SCOPE_USER = 0x0000; 	// Scope in user space
		public static int SCARD_SCOPE_TERMINAL = 0x0001; 	// Scope in terminal
		public static int SCARD_SCOPE_SYSTEM = 0x0002; 	// Scope in system
		/// <summary>
		/// As int this is -1; cast to uint for a native length argument it becomes 0xFFFFFFFF.
		/// </summary>
		public static int SCARD_AUTOALLOCATE = -1;

		//SCARD_PROVIDER_
		public static int SCARD_PROVIDER_PRIMARY = 0x00000001; 	// Primary Crypto Service Provider
		public static int SCARD_PROVIDER_CSP = 0x00000002; 	// Crypto Service Provider

		//SCARD_PROTOCOL_
		public static int SCARD_PROTOCOL_UNDEFINED = 0x00000000; 	// There is no active protocol.
		public static int SCARD_PROTOCOL_T0 = 0x00000001; 	// T=0 is the active protocol.
		public static int SCARD_PROTOCOL_T1 = 0x00000002; 	// T=1 is the active protocol.
		public static int SCARD_PROTOCOL_RAW = 0x00010000; 	// Raw is the active protocol.
		/// <summary>
		/// Evaluates to 1 | 2 = 3. Static initializers run in textual order, so this must stay
		/// below T0 and T1; moved above them it would read zeros.
		/// </summary>
		public static int SCARD_PROTOCOL_Tx = (SCARD_PROTOCOL_T0 | SCARD_PROTOCOL_T1);
// This is the mask of defined protocols.
		private static uint SCARD_PROTOCOL_DEFAULT = 0x80000000;
		/// <summary>
		/// A single bit (0x10), so it combines with the other protocol values by OR.
		/// </summary>
		public static int SCARD_PROTOCOL_SYNC =	0x00000010;
		/// <summary>
		/// Same value as SCARD_PROTOCOL_UNDEFINED, so a returned 0 can't tell the two apart.
		/// </summary>
		public static int SCARD_PROTOCOL_OPTIMAL = 0x00000000; 	// use the recommended protocol (if any)
//is not used.

		//SCARD_SHARE_
		// These are the mode of sharing a card connection during a call
		// to CasConnect.
		public static int SCARD_SHARE_EXCLUSIVE = 0x00000001; 	// Exclusive mode only
		/// <summary>
		/// Values 1 to 3 are alternatives, not bit flags, so they are not meant to be OR-ed
		/// together.
		/// </summary>
		public static int SCARD_SHARE_SHARED = 0x00000002; 	// Shared mode only
		public static int SCARD_SHARE_DIRECT = 0x00000003; 	// Raw mode only

		//SCARD_LEAVE_CARD
		// These are the end of session actions.
		public static int SCARD_LEAVE_CARD = 0x00000000;	// Leave the card in whatever state it is
		/// <summary>
		/// These values are sequential 0 to 3 and pass as one choice through the dwDisposition
		/// argument of CasDisconnect or CasEndTransaction.
		/// </summary>
		public static int SCARD_RESET_CARD = 0x00000001;	// Do a warm card reset
		public static int SCARD_UNPOWER_CARD = 0x00000002;	// Turn off the card power
		public static int SCARD_EJECT_CARD = 0x00000003;	// Eject the card from the reader

		//GET_ATTRIB_CONSTANTS
		public static int MAXIMUM_ATTR_STRING_LENGTH = 32;
		/// <summary>
		/// Fields here are static but not const, so they can't serve as case labels or attribute
		/// arguments.
		/// </summary>
		public static int MAXIMUM_SMARTCARD_READERS = 10;

		//SCARD_CARD_
		public static int SCARD_UNKNOWN = 0x00000000;
		/// <summary>
		/// Sequential card-state codes 0 to 6, compared by equality rather than tested as bits.
		/// </summary>
		public static int SCARD_ABSENT = 0x00000001;
		public static int SCARD_PRESENT = 0x00000002;
		public static int SCARD_SWALLOWED = 0x00000003;
		public static int SCARD_POWERED = 0x00000004;
		public static int SCARD_NEGOTIABLE = 0x00000005;
		public static int SCARD_SPECIFIC = 0x00000006;

		//SCARD_COLD_RESET
		public static int SCARD_POWER_DOWN = 0x00000000;
		/// <summary>
		/// Sequential reset choices 0 to 2.
		/// </summary>
		public static int SCARD_COLD_RESET = 0x00000001;
		public static int SCARD_WARM_RESET = 0x00000002;


		// Tag type constants for the SCARD_ATTR_ values

		public static int FILE_DEVICE_SMARTCARD = 0x310000;
		/// <summary>
		/// Each IOCTL code adds a fixed offset to 0x310000, so this one is 0x310004 and
		/// IOCTL_SMARTCARD_GET_LAST_ERROR is 0x31003C.
		/// </summary>
		public static int IOCTL_SMARTCARD_POWER = (FILE_DEVICE_SMARTCARD + 4);
		public static int IOCTL_SMARTCARD_GET_ATTRIBUTE = (FILE_DEVICE_SMARTCARD + 8);
		public static int IOCTL_SMARTCARD_SET_ATTRIBUTE = (FILE_DEVICE_SMARTCARD + 12);
		public static int IOCTL_SMARTCARD_CONFISCATE = (FILE_DEVICE_SMARTCARD + 16);
		public static int IOCTL_SMARTCARD_TRANSMIT = (FILE_DEVICE_SMARTCARD + 20);
		public static int IOCTL_SMARTCARD_EJECT = (FILE_DEVICE_SMARTCARD + 24);
		public static int IOCTL_SMARTCARD_SWALLOW = (FILE_DEVICE_SMARTCARD + 28);
		public static int IOCTL_SMARTCARD_IS_PRESENT = (FILE_DEVICE_SMARTCARD + 40);
		public static int IOCTL_SMARTCARD_IS_ABSENT = (FILE_DEVICE_SMARTCARD + 44);
		public static int IOCTL_SMARTCARD_SET_PROTOCOL = (FILE_DEVICE_SMARTCARD + 48);
		public static int IOCTL_SMARTCARD_GET_STATE = (FILE_DEVICE_SMARTCARD + 56);
		public static int IOCTL_SMARTCARD_GET_LAST_ERROR = (FILE_DEVICE_SMARTCARD + 60);

		/// <summary>
		/// Attribute classes occupy the upper 16 bits, and each SCARD_ATTR_ value adds a low 16-bit
		/// tag to its class.
		/// </summary>
		public static int SCARD_CLASS_VENDOR_INFO = 0x00010000;
		public static int SCARD_CLASS_COMMUNICATIONS = 0x00020000;
		public static int SCARD_CLASS_PROTOCOL = 0x00030000;
		public static int SCARD_CLASS_POWER_MGMT = 0x00040000;
		public static int SCARD_CLASS_SECURITY = 0x00050000;
		public static int SCARD_CLASS_MECHANICAL = 0x00060000;
		public static int SCARD_CLASS_VENDOR_DEFINED = 0x00070000;
		public static int SCARD_CLASS_IFD_PROTOCOL = 0x00080000;
		public static int SCARD_CLASS_ICC_STATE = 0x00090000;
		/// <summary>
		/// At 0x7fff0000 the largest sum below, 0x7fff0007, still fits in int.
		/// </summary>
		public static int SCARD_CLASS_SYSTEM = 0x7fff0000;


		// These are the currently defined attributes.

		public static int SCARD_ATTR_VENDOR_NAME = SCARD_CLASS_VENDOR_INFO + 0x0100;
		/// <summary>
		/// 0x10000 + 0x101 = 0x10101; every attribute sum depends on its class field being declared
		/// above it.
		/// </summary>
		public static int SCARD_ATTR_VENDOR_IFD_TYPE = SCARD_CLASS_VENDOR_INFO + 0x0101;
		public static int SCARD_ATTR_VENDOR_IFD_VERSION = SCARD_CLASS_VENDOR_INFO + 0x0102;
		public static int SCARD_ATTR_VENDOR_IFD_SERIAL_NO = SCARD_CLASS_VENDOR_INFO + 0x0103;



		public static int SCARD_ATTR_CHANNEL_ID = SCARD_CLASS_COMMUNICATIONS + 0x0110;



		public static int SCARD_ATTR_PROTOCOL_TYPES = SCARD_CLASS_PROTOCOL + 0x0120;
		public static int SCARD_ATTR_DEFAULT_CLK = SCARD_CLASS_PROTOCOL + 0x0121;
		public static int SCARD_ATTR_MAX_CLK = SCARD_CLASS_PROTOCOL + 0x0122;
		public static int SCARD_ATTR_DEFAULT_DATA_RATE = SCARD_CLASS_PROTOCOL + 0x0123;
		public static int SCARD_ATTR_MAX_DATA_RATE = SCARD_CLASS_PROTOCOL + 0x0124;
		public static int SCARD_ATTR_MAX_IFSD = SCARD_CLASS_PROTOCOL + 0x0125;


		public static int SCARD_ATTR_POWER_MGMT_SUPPORT = SCARD_CLASS_POWER_MGMT + 0x0131;



		public static int SCARD_ATTR_USER_TO_CARD_AUTH_DEVICE = SCARD_CLASS_SECURITY + 0x0140;
		public static int SCARD_ATTR_USER_AUTH_INPUT_DEVICE = SCARD_CLASS_SECURITY + 0x0142;


		public static int SCARD_ATTR_CHARACTERISTICS = SCARD_CLASS_MECHANICAL + 0x0150;


		public static int SCARD_ATTR_CURRENT_PROTOCOL_TYPE = SCARD_CLASS_IFD_PROTOCOL + 0x0201;
		public static int SCARD_ATTR_CURRENT_CLK = SCARD_CLASS_IFD_PROTOCOL + 0x0202;
		public static int SCARD_ATTR_CURRENT_F = SCARD_CLASS_IFD_PROTOCOL + 0x0203;
		public static int SCARD_ATTR_CURRENT_D = SCARD_CLASS_IFD_PROTOCOL + 0x0204;
		public static int SCARD_ATTR_CURRENT_N = SCARD_CLASS_IFD_PROTOCOL + 0x0205;
		public static int SCARD_ATTR_CURRENT_W = SCARD_CLASS_IFD_PROTOCOL + 0x0206;
		public static int SCARD_ATTR_CURRENT_IFSC = SCARD_CLASS_IFD_PROTOCOL + 0x0207;
		public static int SCARD_ATTR_CURRENT_IFSD = SCARD_CLASS_IFD_PROTOCOL + 0x0208;
		public static int SCARD_ATTR_CURRENT_BWT = SCARD_CLASS_IFD_PROTOCOL + 0x0209;
		public static int SCARD_ATTR_CURRENT_CWT = SCARD_CLASS_IFD_PROTOCOL + 0x020a;
		public static int SCARD_ATTR_CURRENT_EBC_ENCODING = SCARD_CLASS_IFD_PROTOCOL + 0x020b;
		public static int SCARD_ATTR_EXTENDED_BWT = SCARD_CLASS_IFD_PROTOCOL + 0x020c;


		public static int SCARD_ATTR_ICC_PRESENCE = SCARD_CLASS_ICC_STATE + 0x0300;
		public static int SCARD_ATTR_ICC_INTERFACE_STATUS = SCARD_CLASS_ICC_STATE + 0x0301;
		public static int SCARD_ATTR_CURRENT_IO_STATE = SCARD_CLASS_ICC_STATE + 0x0302;
		public static int SCARD_ATTR_ATR_STRING = SCARD_CLASS_ICC_STATE + 0x0303;
		public static int SCARD_ATTR_ICC_TYPE_PER_ATR = SCARD_CLASS_ICC_STATE + 0x0304;



		public static int SCARD_ATTR_ESC_RESET = SCARD_CLASS_VENDOR_DEFINED + 0xA000;
		public static int SCARD_ATTR_ESC_CANCEL = SCARD_CLASS_VENDOR_DEFINED + 0xA003;
		public static int SCARD_ATTR_ESC_AUTHREQUEST = SCARD_CLASS_VENDOR_DEFINED + 0xA005;
		public static int SCARD_ATTR_MAXINPUT = SCARD_CLASS_VENDOR_DEFINED + 0xA007;

		/// <summary>
		/// 0x7fff0000 + 1 = 0x7fff0001, within int range.
		/// </summary>
		public static int SCARD_ATTR_DEVICE_UNIT = SCARD_CLASS_SYSTEM + 0x0001;
		public static int SCARD_ATTR_DEVICE_IN_USE = SCARD_CLASS_SYSTEM + 0x0002;
		public static int SCARD_ATTR_DEVICE_FRIENDLY_NAME_A = SCARD_CLASS_SYSTEM + 0x0003;
		public static int SCARD_ATTR_DEVICE_SYSTEM_NAME_A = SCARD_CLASS_SYSTEM + 0x0004;
		public static int SCARD_ATTR_DEVICE_FRIENDLY_NAME_W = SCARD_CLASS_SYSTEM + 0x0005;
		public static int SCARD_ATTR_DEVICE_SYSTEM_NAME_W = SCARD_CLASS_SYSTEM + 0x0006;


		/// <summary>
		/// Highest system-class tag, 0x7fff0007.
		/// </summary>
		public static int SCARD_ATTR_SUPRESS_T1_IFS_REQUEST = SCARD_CLASS_SYSTEM + 0x0007;


		//============================
		// Smartcard State Definitions
		//============================

		public static int SCARD_STATE_UNAWARE = 0x00000000; 	// App wants status
		/// <summary>
		/// From IGNORE on, each value is one bit, so several states combine with OR and test with
		/// AND; UNAWARE is 0 and sets no bit.
		/// </summary>
		public static int SCARD_STATE_IGNORE = 0x00000001; 	// Ignore this reader
		public static int SCARD_STATE_CHANGED = 0x00000002; 	// State has changed
		public static int SCARD_STATE_UNKNOWN = 0x00000004; 	// Reader unknown
		public static int SCARD_STATE_UNAVAILABLE = 0x00000008;	// Status unavailable
		public static int SCARD_STATE_EMPTY = 0x00000010; 	// Card removed
		public static int SCARD_STATE_PRESENT = 0x00000020; 	// Card inserted
		public static int SCARD_STATE_ATRMATCH = 0x00000040; 	// ATR matches card
		public static int SCARD_STATE_EXCLUSIVE = 0x00000080; 	// Exclusive Mode
		public static int SCARD_STATE_INUSE = 0x00000100; 	// Shared Mode
		public static int SCARD_STATE_MUTE = 0x00000200; 	// Unresponsive card
		public static int SCARD_STATE_UNPOWERED = 0x00000400; 	// Unpowered card

		//================================================
		// Authentication and Configuration constants
		//================================================
		public static int SC_DLG_MINIMAL_UI = 0x01; 	// Do not show Offline button
		/// <summary>
		/// UI flags are separate bits (1, 2, 4), so they can be OR-ed.
		/// </summary>
		public static int SC_DLG_NO_UI = 0x02; 	// Fail if prompt is required
		public static int SC_DLG_FORCE_UI = 0x04; 	// Force Prompting even if
		// cert cached
		public static int SCERR_NOCARDNAME = 0x4000; 	// Can't identify card
		/// <summary>
		/// 0x8000 is the next bit above SCERR_NOCARDNAME's 0x4000.
		/// </summary>
		public static int SCERR_NOGUIDS = 0x8000; 	// No reg interfaces

		/// <summary>
		/// All fields are private and Initialize has an empty body, so an instance keeps its
		/// defaults: a null reader name and zero counts.
		/// </summary>
		private struct SCARD_READERSTATEA
		{
			private string szReader;
			private int pvUserData;
			private int dwCurrentState;
			private int dwEventState;
			private int cbAtr;
		




			public void Initialize()
			{

			}
		}

		/// <summary>
		/// FormatMessageA dwFlags values; the bits combine with OR and cast to uint. The low byte
		/// covered by FORMAT_MESSAGE_MAX_WIDTH_MASK holds a line width rather than a flag.
		/// </summary>
		private enum EFORMAT_MESSAGE
		{
			FORMAT_MESSAGE_NONE					= 0,
			FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100,
			FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200,
			FORMAT_MESSAGE_FROM_STRING = 0x00000400,
			FORMAT_MESSAGE_FROM_HMODULE = 0x00000800,
			FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000,
			FORMAT_MESSAGE_ARGUMENT_ARRAY = 0x00002000,
			FORMAT_MESSAGE_MAX_WIDTH_MASK = 0x000000FF
		}

		/// <summary>
		/// Protocol identifier and a length field, both int and private.
		/// </summary>
		private struct SCARD_IO_REQUEST
		{
			private int dwProtocol;
			private int dbPciLength;
		
			
		}

		/// <summary>
		/// Five header bytes of a T=0 command in field order: class, instruction, two parameters
		/// and a length byte.
		/// </summary>
		private struct SCARD_T0_Command
		{
			private byte bCla, bIns, bP1, bP2, bP3;
		}

		/// <summary>
		/// Groups the common request header with status bytes SW1, SW2 and the five-byte command.
		/// </summary>
		private struct SCARD_T0_REQUEST
		{
			private SCARD_IO_REQUEST ioRequest;
			private byte bSw1, bSw2;
			private SCARD_T0_Command CmdBytes;
		}
		/// <summary>
		/// Holds only the common request header, with no command or status fields.
		/// </summary>
		private struct SCARD_T1_REQUEST
		{
			private SCARD_IO_REQUEST ioRequest;
		}
	}
}
