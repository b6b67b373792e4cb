/*
 * Picks one reader backend from a ReaderInterface value and exposes it through ICardReader. The
 * constructor creates only the matching backend object. Every later call switches on rInterface
 * again and forwards to that object, casting the CardInfo argument back to that backend's own
 * subtype. The expected order is: construct, Open, then ReadInfo to get the card info, then sector
 * reads and writes that reuse that info, then Deselect and Close. No call here catches exceptions,
 * so backend errors reach the caller unchanged.
 */
using CardLibrary.Cards;
using CardLibrary.Readers;

namespace CardLibrary.GenericReaders
{
    /// <summary>
    /// Facade over the supported reader models. Only the backend chosen in the constructor is
    /// created, and every call is forwarded by rInterface.
    /// </summary>
    public class Mifare1KReader : ICardReader
    {
        /// <summary>
        /// At most one of these seven backend fields is assigned, in the constructor; nothing else
        /// in the class writes them, so the rest stay null for the instance's lifetime.
        /// </summary>
        private SpringCardReader springReader;

        private VELDETO6600CardReader veldeto6600Reader;

        private VELDETO4200CardReader veldeto4200Reader;

        private VELDETO2200CardReader veldeto2200Reader;

        private GenericPCSCardReader genericPCSCReader;

        private EWTJ680CardReader EWTJ680Reader;

        private SpringCardEspecificPCSCReader springCardEspecific;

        /// <summary>
        /// Values are explicit, 0 to 6. Evolis creates a SpringCardReader and SCardspecificPCSC
        /// creates a SpringCardEspecificPCSCReader, so the enum names do not match the backend
        /// class names one to one.
        /// </summary>
        public enum ReaderInterface
        {
            Evolis = 0,
            VELDETO6600 = 1,
            VELDETO4200 = 2,
            VELDETO2200 = 3,
            SCardspecificPCSC = 4,
            EWTJ680 = 5,
            GenericPCSC = 6
        }
        /// <summary>
        /// This field is public, so changing it after construction routes calls to a backend that
        /// was never created and causes a NullReferenceException. Set the interface only through
        /// the constructor.
        /// </summary>
        public ReaderInterface rInterface;

        /// <summary>
        /// Starts as an empty string, so unless ReaderName is set, the parameterless ReadInfo
        /// passes "" to the PC/SC backends.
        /// </summary>
        private string _readerName = "";
        /// <summary>
        /// Used only by the parameterless ReadInfo, and only for GenericPCSC and SCardspecificPCSC.
        /// The other models ignore it.
        /// </summary>
        public string ReaderName
        {
            get
            {
                return this._readerName;
            }
            set
            {
                _readerName = value;
            }
        }


        /// <summary>
        /// An unlisted enum value creates no backend. Open then returns false, and the other calls
        /// return null or do nothing.
        /// </summary>
        public Mifare1KReader(ReaderInterface readerInterface)
        {            
            // rInterface is stored even when the switch below creates nothing. Later dispatch then
            // falls to the default branches instead of calling a null field.
            rInterface = readerInterface;
           
                // The switch tests the constructor argument, not the field. Each case assigns
                // exactly one field, so the field assigned here is the one the matching case in
                // every method below calls.
                switch (readerInterface)
                {
                    case ReaderInterface.Evolis:
                        this.springReader = new SpringCardReader();
                        break;
                    case ReaderInterface.VELDETO6600:
                        this.veldeto6600Reader = new VELDETO6600CardReader();
                        break;
                    case ReaderInterface.VELDETO4200:
                        this.veldeto4200Reader = new VELDETO4200CardReader();
                        break;
                    case ReaderInterface.VELDETO2200:
                        this.veldeto2200Reader = new VELDETO2200CardReader();
                        break;
                    case ReaderInterface.GenericPCSC:
                        this.genericPCSCReader = new GenericPCSCardReader();
                        break;
                    case ReaderInterface.SCardspecificPCSC:
                        this.springCardEspecific = new SpringCardEspecificPCSCReader();
                        break;                    
                    case ReaderInterface.EWTJ680:
                        this.EWTJ680Reader = new EWTJ680CardReader();
                        break;
                    default:
                        break;
                }            
        }

        #region ICardReader Members

        /// <summary>
        /// The result is whatever the backend returns. A backend may also throw instead of
        /// returning false, and that exception passes through here.
        /// </summary>
        public bool Open()
        {
            switch (this.rInterface)
            {
                case ReaderInterface.Evolis:
                    return this.springReader.Open();
                case ReaderInterface.VELDETO6600:
                    return this.veldeto6600Reader.Open();
                case ReaderInterface.VELDETO4200:
                    return this.veldeto4200Reader.Open();
                case ReaderInterface.VELDETO2200:
                    return this.veldeto2200Reader.Open();
                case ReaderInterface.GenericPCSC:
                    return this.genericPCSCReader.Open();
                case ReaderInterface.SCardspecificPCSC:
                    return this.springCardEspecific.Open();             
                case ReaderInterface.EWTJ680:
                    return this.EWTJ680Reader.Open();  
                default:
                    return false;
            }            
        }

        /// <summary>
        /// Close has no null guard and is forwarded even if Open was never called or failed. What
        /// happens then depends on the backend.
        /// </summary>
        public void Close()
        {
            switch (this.rInterface)
            {
                case ReaderInterface.Evolis:
                    this.springReader.Close();
                    break;
                case ReaderInterface.VELDETO6600:
                    this.veldeto6600Reader.Close();
                    break;
                case ReaderInterface.VELDETO4200:
                    this.veldeto4200Reader.Close();
                    break;
                case ReaderInterface.VELDETO2200:
                    this.veldeto2200Reader.Close();
                    break;
                case ReaderInterface.GenericPCSC:
                    this.genericPCSCReader.Close();
                    break;
                case ReaderInterface.SCardspecificPCSC:
                    this.springCardEspecific.Close();
                    break;                
                case ReaderInterface.EWTJ680:
                    this.EWTJ680Reader.Close();
                    break;
                default:
                    break;
            }            
        }

        /// <summary>
        /// The object returned is the backend's own CardInfo subtype. For example, VELDETO2200
        /// returns a VELDETO2200CardInfo. Keep this object for the read, write and deselect calls,
        /// because they cast it back to that exact subtype.
        /// </summary>
        public CardInfo ReadInfo()
        {
            switch (this.rInterface)
            {
                case ReaderInterface.Evolis:
                    return this.springReader.ReadInfo();
                case ReaderInterface.VELDETO6600:
                    return this.veldeto6600Reader.ReadInfo();
                case ReaderInterface.VELDETO4200:
                    return this.veldeto4200Reader.ReadInfo();
                case ReaderInterface.VELDETO2200:
                    return this.veldeto2200Reader.ReadInfo();
                case ReaderInterface.GenericPCSC:
                    return this.genericPCSCReader.ReadInfo(this.ReaderName);
                case ReaderInterface.SCardspecificPCSC:
                    return this.springCardEspecific.ReadInfo(this.ReaderName);                
                case ReaderInterface.EWTJ680:
                    return this.EWTJ680Reader.ReadInfo();
                default:
                    return null;
            }            
        }

        /// <summary>
        /// Only the PC/SC-based backends accept a reader name. Every other interface returns null
        /// here, even a valid one.
        /// </summary>
        public CardInfo ReadInfo(string reader)
        {
            // Only two interfaces accept a reader name; every other interface returns null.
            switch (this.rInterface)
            {
                case ReaderInterface.GenericPCSC:
                    return this.genericPCSCReader.ReadInfo(reader);
                case ReaderInterface.SCardspecificPCSC:
                    return this.springCardEspecific.ReadInfo(reader);
                // EWTJ680 has its own label but shares the default branch, so it returns null like
                // an unlisted value.
                case ReaderInterface.EWTJ680:
                default:
                    return null;
            }
        }

        /// <summary>
        /// info must be the CardInfo subtype made by the same backend's ReadInfo. Any other type
        /// throws InvalidCastException.
        /// </summary>
        public byte[] ReadSector(CardInfo info, byte sector, byte[] key)
        {
            // A null info passes each cast without an exception, because casting null to a
            // reference type is allowed. How a null info is then handled is up to the backend.
            switch (this.rInterface)
            {
                case ReaderInterface.Evolis:
                    return this.springReader.ReadSector((SpringCardInfo)info, sector, key);
                case ReaderInterface.VELDETO6600:
                    return this.veldeto6600Reader.ReadSector((VELDETO6600CardInfo)info, sector, key);
                case ReaderInterface.VELDETO4200:
                    return this.veldeto4200Reader.ReadSector((VELDETO4200CardInfo)info, sector, key);
                case ReaderInterface.VELDETO2200:
                    return this.veldeto2200Reader.ReadSector((VELDETO2200CardInfo)info, sector, key);
                case ReaderInterface.GenericPCSC:
                    return this.genericPCSCReader.ReadSector((GenericPCSCardInfo)info, sector, key);
                case ReaderInterface.SCardspecificPCSC:
                    return this.springCardEspecific.ReadSector((SpringCardspecificPCSCInfo)info, sector, key);                
                case ReaderInterface.EWTJ680:
                    return this.EWTJ680Reader.ReadSector((EWTJ680CardInfo)info, sector, key);
                default:
                    return null;
            }            
        }

        /// <summary>
        /// Same dispatch and cast rule as ReadSector, but backends may return a different length.
        /// With VELDETO2200, sector 0 gives 32 bytes from ReadSector but 64 bytes from this method,
        /// because block 0 and the trailer are included.
        /// </summary>
        public byte[] ReadSectorComplete(CardInfo info, byte sector, byte[] key)
        {
            switch (this.rInterface)
            {
                case ReaderInterface.Evolis:
                    return this.springReader.ReadSectorComplete((SpringCardInfo)info, sector, key);
                case ReaderInterface.VELDETO6600:
                    return this.veldeto6600Reader.ReadSectorComplete((VELDETO6600CardInfo)info, sector, key);
                case ReaderInterface.VELDETO4200:
                    return this.veldeto4200Reader.ReadSectorComplete((VELDETO4200CardInfo)info, sector, key);
                case ReaderInterface.VELDETO2200:
                    return this.veldeto2200Reader.ReadSectorComplete((VELDETO2200CardInfo)info, sector, key);
                case ReaderInterface.GenericPCSC:
                    return this.genericPCSCReader.ReadSectorComplete((GenericPCSCardInfo)info, sector, key);
                case ReaderInterface.SCardspecificPCSC:
                    return this.springCardEspecific.ReadSectorComplete((SpringCardspecificPCSCInfo)info, sector, key);                
                case ReaderInterface.EWTJ680:
                    return this.EWTJ680Reader.ReadSectorComplete((EWTJ680CardInfo)info, sector, key);
                default:
                    return null;
            }            
        }

        /// <summary>
        /// Returns nothing, so a failed write shows up only as an exception from the backend. An
        /// unlisted interface silently writes nothing. The required data length is set by each
        /// backend; VELDETO2200, for example, needs 48 or 240 bytes outside sector 0.
        /// </summary>
        public void WriteSector(CardInfo info, byte sector, byte[] key, byte[] data)
        {
            switch (this.rInterface)
            {
                case ReaderInterface.Evolis:
                    this.springReader.WriteSector((SpringCardInfo)info, sector, key, data);
                    break;
                case ReaderInterface.VELDETO6600:
                    this.veldeto6600Reader.WriteSector((VELDETO6600CardInfo)info, sector, key, data);
                    break;
                case ReaderInterface.VELDETO4200:
                    this.veldeto4200Reader.WriteSector((VELDETO4200CardInfo)info, sector, key, data);
                    break;
                case ReaderInterface.VELDETO2200:
                    this.veldeto2200Reader.WriteSector((VELDETO2200CardInfo)info, sector, key, data);
                    break;
                case ReaderInterface.GenericPCSC:
                    this.genericPCSCReader.WriteSector((GenericPCSCardInfo)info, sector, key, data);
                    break;
                case ReaderInterface.SCardspecificPCSC:
                    this.springCardEspecific.WriteSector((SpringCardspecificPCSCInfo)info, sector, key, data);                    
                    break;                
                case ReaderInterface.EWTJ680:
                    this.EWTJ680Reader.WriteSector((EWTJ680CardInfo)info, sector, key, data);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// block is forwarded unchanged with its sector. In the VELDETO2200 backend it is relative
        /// to the sector, so sector 3 and block 2 address absolute block 14, and data must be
        /// exactly 16 bytes.
        /// </summary>
        public void WriteBlock(CardInfo info, byte sector, byte block, byte[] key, byte[] data)
        {
            switch (this.rInterface)
            {
                case ReaderInterface.Evolis:
                    this.springReader.WriteBlock((SpringCardInfo)info, sector, block, key, data);
                    break;
                case ReaderInterface.VELDETO6600:
                    this.veldeto6600Reader.WriteBlock((VELDETO6600CardInfo)info, sector, block, key, data);
                    break;
                case ReaderInterface.VELDETO4200:
                    this.veldeto4200Reader.WriteBlock((VELDETO4200CardInfo)info, sector, block, key, data);
                    break;
                case ReaderInterface.VELDETO2200:
                    this.veldeto2200Reader.WriteBlock((VELDETO2200CardInfo)info, sector, block, key, data);
                    break;
                case ReaderInterface.GenericPCSC:
                    this.genericPCSCReader.WriteBlock((GenericPCSCardInfo)info, sector, block, key, data);
                    break;
                case ReaderInterface.SCardspecificPCSC:
                    this.springCardEspecific.WriteBlock((SpringCardspecificPCSCInfo)info, sector, block, key, data);                   
                    break;                
                case ReaderInterface.EWTJ680:
                    this.EWTJ680Reader.WriteBlock((EWTJ680CardInfo)info, sector, block, key, data);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the Evolis backend has a deselect step. For all other interfaces this does nothing.
        /// </summary>
        public void Deselect(CardInfo info)
        {
            // Only the Evolis case casts info, so the other interfaces accept any CardInfo
            // subtype, or null, without an exception.
            switch (this.rInterface)
            {          
                case ReaderInterface.Evolis:
                    springReader.Deselect((SpringCardInfo)info);
                    break;
                case ReaderInterface.VELDETO6600:
                case ReaderInterface.VELDETO4200:
                case ReaderInterface.VELDETO2200:
                case ReaderInterface.SCardspecificPCSC:                
                case ReaderInterface.EWTJ680:
                case ReaderInterface.GenericPCSC:                
                default:
                    break;
            }
        }

        #endregion
    }
}
