using UnityEngine;
using System;
using System.Collections.Generic;

namespace Market{
    public class Store : MonoBehaviour {

        #region Serialize Fields

        [SerializeField]
        private string m_applicationKey;

        [SerializeField]
        private string m_applicationKeyIOS;

        [SerializeField]
        private string m_filePath;

        [SerializeField]
        private string m_key;

        [SerializeField]
        private Currency[] m_currencies;

        [SerializeField]
        private TeamTicket[] m_teamList;

        [SerializeField]
        private PowerupTicket[] m_powerups;

        [SerializeField]
        private TicketPack m_unlockall;

        [SerializeField]
        private Ticket m_removeAds;

        #endregion

        #region Private Fields

        private static Store s_instance = null;

        //A todos los ticket
        private List<Ticket> m_tickets = null;

        private DateTime m_receivedCoinsDate;

        private TeamTicket m_oponent = null;

        private TeamTicket m_team = null;

        [SerializeField]
        private TeamIds m_defaultTeam;

        private bool m_initialized;

        #endregion

        #region Properties

        public static Store GetInstance(){
            return s_instance;
        }

        public TicketPack UnlockAll {
            get { return m_unlockall; }
        }

        public Ticket RemoveAds {
            get { return m_removeAds; }
        }

        public DateTime ReceivedGiftDate {
            get { return m_receivedCoinsDate; }
        }

        public TeamTicket Oponent {
            get { return m_oponent; }
            set { EquipOponent(value); }
        }

        public TeamTicket Team {
            get { return m_team; }
            set { EquipTeam(value); }
        }

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            if(s_instance == null){
                s_instance = this;
                DontDestroyOnLoad(gameObject);
                Initialize();
            }else{
                Destroy(gameObject);
            }
        }

        private void Initialize(){
            m_tickets = new List<Ticket>();
            m_tickets.AddRange(m_teamList);
            m_tickets.AddRange(m_powerups);
            m_tickets.Add(m_removeAds);

            #if UNITY_ANDROID
            List<Ticket> tickets = new List<Ticket>();
            tickets.AddRange(m_teamList);
            tickets.AddRange(m_powerups);
            tickets.Add(m_removeAds);
            m_unlockall.Items = tickets.ToArray();
            m_tickets.Add(m_unlockall);
            #endif
            m_receivedCoinsDate = DateTime.Now;
            m_initialized = true;
            Read();

            TeamTicket firstTeam = FindTeam (m_defaultTeam);
            if (!firstTeam.IsBought ()) {
                Give(firstTeam, 1);
            }

            m_team = firstTeam;
            m_oponent = firstTeam;
        }

        private void OnEnable(){
            IAPListener.Instance();
        }

        private void OnDisable(){
            IAPListener.GetInstance().Terminate();
        }
        #if UNITY_ANDROID
        private void Start(){
            IAPListener.GetInstance().PurchaseSucceded += IAP_PurchaseSucceded;
            foreach (Ticket ticket in m_tickets){
                if(ticket.IsIAP()) 
                    OnePF.OpenIAB.mapSku(ticket.IdIAP, OnePF.OpenIAB_Android.STORE_GOOGLE, ticket.IdIAP);
            }
            // store key should be placed here or another appropriate class
            OnePF.Options op = new OnePF.Options();

            op.verifyMode = OnePF.OptionsVerifyMode.VERIFY_EVERYTHING;

            op.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;

            // NOTE: if you do not use Unified IAB Service you have to specify store key for each supported store
            op.storeKeys =  new Dictionary<string, string>{
                {OnePF.OpenIAB_Android.STORE_GOOGLE, m_applicationKey},
            };

            // Should be called before other methods
            OnePF.OpenIAB.init(op);
        }

        private void IAP_PurchaseSucceded(OnePF.Purchase obj)
        {
            OnePF.OpenIAB.consumeProduct(obj);
            if(!RemoveAds.IsBought())
                Give(RemoveAds, 1);

            AlbeTix.IxviRo.IxviRo.GetInstance().OnPurchaseCompleted();
        }

        private void QueryInventorySucceded(OnePF.Inventory obj)
        {
            List<OnePF.Purchase> purchases = obj.GetAllPurchases();
            foreach (OnePF.Purchase item in purchases)
            {
                OnePF.OpenIAB.consumeProduct(item);
            }
        }
        #endif

        private void OnDestroy()
        {
            OnePF.OpenIAB.unbindService();
        }

        private void Update() {

        }

        #endregion


        #region Ticket Methods

        public Ticket FindTicketIAP(string id){
            foreach (Ticket t in m_tickets) {
                if(t.IsIAP() && t.IdIAP == id)
                    return t;
            }
            return null;
        }

        public Ticket FindTicket(string id){
            foreach (Ticket t in m_tickets) {
                if(t.Id == id)
                    return t;
            }
            return null;
        }

        public T FindTicket<T>(string id) where T : Ticket{
            Ticket t = FindTicket(id);
            if(t is T)
                return t as T;
            return null;
        }

        #endregion

        #region Transaction Methods

        public bool Buy(ITransaction transaction)
        {
            if (transaction == null)
                return false;

            if (transaction.Ticket == null)
                return false;
          
            transaction.Success +=  TransactionCompleted;
            transaction.Fail +=  TransactionRejected;

            transaction.Excecute();

            return true;
        }

        public bool Give(Currency c, float quantity)
        {
            if (c == null)
                return false;

            c.Stock += quantity;

            return true;
        }


        public bool Give(string id, float quantity)
        {
            Ticket t = FindTicket(id);
            if (t != null)
                return Give(t, quantity);

            Currency c = FindCurrency(id);
            if (c != null)
                return Give(c, quantity);

            return false;
        }

        public bool Give(Ticket ticket, float quantity) {
            if (ticket == null)
                return false;

            if (quantity == 0)
                return false;

            ticket.Quantity += quantity;

            return true;
        }

        public bool Take(Ticket ticket, float quantity) {
            if (ticket == null)
                return false;

            if (quantity == 0)
                return false;

            if (ticket.Quantity < quantity)
                return false;

            ticket.Quantity -= quantity;

            if (ticket.Quantity <= 0 && ticket.Equipped)
                Unequip(ticket);

            return true;
        }

        public bool Take(Currency exchange, float quantity) {
            if (exchange == null)
                return false;

            if (quantity == 0)
                return false;

            if (Enough(exchange, quantity))
            {
                exchange.Stock -= quantity;
                return true;
            }

            return false;
        }

        public bool Enough(Currency exchange, float quantity)
        {
            if (exchange == null)
                return false;

            if (exchange.Stock < quantity)
                return false;

            return true;
        }

        public bool IsEquipped(Ticket t) {
            if (t == null)
                return false;

            if (t.Quantity <= 0)
                return false;

            return t.Equipped;
        }

        public bool Equip(Ticket t) {
            if (t == null)
                return false;

            if (t.Quantity <= 0)
                return false;

            if (t is TeamTicket)
                EquipTeam((t as TeamTicket).TeamId);
            else
                t.Equipped = true;

            return true;
        }

        public bool Unequip(Ticket t) {
            if (t == null)
                return false;

            if (t.Equipped == false)
                return false;


            t.Equipped = false;
            return true;
        }

        public bool EquipTeam(TeamTicket team) {
            if (team != null) {
                //Unequip
                foreach (Ticket t in m_tickets) {
                    if (t is TeamTicket) {
                        TeamTicket tTicket = t as TeamTicket;
                        if (tTicket.Equipped && tTicket.Oponent == false)
                        {
                            Unequip (tTicket);
                        }
                    }
                }

                m_team = team;
                return true;

            }
            return false;
        }

        public bool EquipTeam(TeamIds id) {
            return EquipTeam(FindTeam(id));
        }

        public bool EquipOponent(TeamTicket team) {
            if (team != null) {
                //Unequip
                foreach (Ticket t in m_tickets) {
                    if (t is TeamTicket) {
                        TeamTicket tTicket = t as TeamTicket;
                        if (tTicket.Equipped && tTicket.Oponent == true)
                        {
                            if (Unequip (tTicket))
                            {
                                tTicket.Oponent = false;
                            }
                        }
                    }
                }

                m_oponent = team;
                return true;

            }
            return false;
        }

        public bool EquipOponent(TeamIds id) {
            return EquipOponent(FindTeam(id));
        }

        #endregion

        #region Find Methods

        public TeamTicket FindTeam(TeamIds id){
            foreach (Ticket t in m_tickets) {
                TeamTicket team = t as TeamTicket;
                if(team!=null)
                    if(team.TeamId == id)
                        return team;
            }
            return null;
        }

        public PowerupTicket FindPowerup(PowerupIds id){
            foreach (Ticket t in m_tickets) {
                if(t is PowerupTicket )
                {
                    PowerupTicket pup = t as PowerupTicket;
                    if(pup.PowerId == id)
                        return pup;
                }
            }
            return null;
        }

        public Currency FindCurrency(string id){
            foreach (Currency c in m_currencies) {
                if(c.Id == id)
                    return c;
            }
            return null;
        }

        #endregion

        #region Restore Methods

        public event Action RestoreTransactionSucceded;

        void TransactionCompleted(ITransaction transaction){
            Save();
        }

        void TransactionRejected(ITransaction transaction){

        }

        public void RestoreTransactions()
        {
            OpenIABEventManager.transactionRestoredEvent += TransactionRestored;
            OpenIABEventManager.restoreSucceededEvent += RestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent += RestoreFailed;
            OnePF.OpenIAB.restoreTransactions();
        }

        void TransactionRestored(string sku)
        {
            Ticket t = FindTicketIAP(sku);
            if(t!=null){
                Give(t, 1);
                AlbeTix.IxviRo.IxviRo.GetInstance().OnPurchaseCompleted();
            }
            if(RestoreTransactionSucceded != null)
                RestoreTransactionSucceded();
        }

        void RestoreSucceeded()
        {
            OpenIABEventManager.transactionRestoredEvent -= TransactionRestored;
            OpenIABEventManager.restoreSucceededEvent -= RestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent -= RestoreFailed;

        }

        void RestoreFailed(string error)
        {
            OpenIABEventManager.transactionRestoredEvent -= TransactionRestored;
            OpenIABEventManager.restoreSucceededEvent -= RestoreSucceeded;
            OpenIABEventManager.restoreFailedEvent -= RestoreFailed;

        }

        #endregion

        #region Save/Load

        private void Read() {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(System.IO.Path.Combine(Application.persistentDataPath, m_filePath));
            }
            catch (System.Exception) {
                return;
            }
            System.Xml.XmlNode store = xmlDoc.SelectSingleNode("Store");
            if (store.Attributes["Key"]!= null && store.Attributes["Key"].Value == m_key)
            {
                System.Xml.XmlNode gift = store.SelectSingleNode("Gift");
                m_receivedCoinsDate = DateTime.Parse(gift.Attributes["Date"].Value);

                foreach (Currency c in m_currencies) {
                    c.Read(store);
                }
                foreach (Ticket t in m_tickets) {
                    t.Read(store);
                }
            }else{
                Save();
            }
        }

        public void Save(){
            if(m_initialized == false)
                return;

            try
            {
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(System.IO.Path.Combine(Application.persistentDataPath, m_filePath));

                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("Store");
                xmlWriter.WriteAttributeString("Key", m_key);
                xmlWriter.WriteStartElement("Gift");
                xmlWriter.WriteAttributeString("Date", m_receivedCoinsDate.ToString());
                xmlWriter.WriteEndElement();

                foreach (Currency c in m_currencies) {
                    c.Write(xmlWriter);
                }

                foreach (Ticket t in m_tickets) {
                    t.Write(xmlWriter);
                }

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();

                xmlWriter.Close ();
            }
            catch (System.Exception) {
                
            }
        }

        #endregion
    }

}
