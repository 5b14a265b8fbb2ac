/*
 * Builds a lookup table that maps form-type codes, written as decimal strings, to display names in
 * one of several languages chosen by an integer language code. All of the logic is in the
 * constructor. It creates an empty dictionary, then a switch on the nullable code fills it with
 * one fixed block of entries, so afterwards the instance holds either 37 entries or none. There is
 * no static or shared state: every instance builds its own dictionary. Callers read the names
 * through the FormTypes property once construction has finished.
 */
using System.Collections.Generic;
using System.Linq;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Holds only the translated dictionary, and no member other than the constructor writes to it.
    /// Each instance gets its own dictionary, so creating an instance for every lookup repeats all
    /// 37 Add calls, while keeping one instance keeps the table for as long as the caller holds it.
    /// Two instances built with the same code have equal content but separate dictionaries, so a
    /// change made through one is not seen by the other.
    /// </summary>
    public class ObjectNameTranslation
    {
        /// <summary>
        /// Keys are codes written as decimal strings, such as "149" or "540000988", and values are
        /// display names. Lookups use the default string comparer, so "149" matches but " 149" and
        /// "0149" do not. Reading FormTypes[key] for a key that was never added throws
        /// KeyNotFoundException; when the language code was not recognised, this happens for every
        /// key. TryGetValue or ContainsKey avoid the exception. The setter is public, so a caller
        /// can replace the whole dictionary after construction, null included.
        /// </summary>
        public Dictionary<string, string> FormTypes { get; set; }

        /// <summary>
        /// Fills FormTypes in a single pass from the nullable language code. For example, new
        /// ObjectNameTranslation(3) ends with 37 entries, and FormTypes["149"] returns "Sales
        /// Quotation". new ObjectNameTranslation(null) and new ObjectNameTranslation(2) both end
        /// with an empty dictionary, because neither value matches a case label. The constructor
        /// does not throw for an unknown code; the gap only shows when a key is read later.
        /// </summary>
        public ObjectNameTranslation(int? langCode)
        {
            // The dictionary is created before the switch so that FormTypes is not null after
            // construction, even on paths where no case matches and nothing is added. Without this
            // line an unrecognised code would leave the property null, and later reads would throw
            // NullReferenceException instead of finding an empty table.
            FormTypes = new Dictionary<string, string>();

            // A switch on int? compares the wrapped value against each constant label, and a null
            // code matches none of them. There is no default section, so null and any unlisted
            // number both leave the switch with the dictionary still empty. The labels are not in
            // numeric order (5, 11, 12 and others come after 30). This has no effect, because a
            // case is chosen by value, not by position. Each recognised case adds 37 entries under
            // the same set of keys, so a key present for one language is present for all of them.
            switch (langCode)
            {
                // Dictionary.Add throws ArgumentException when the key already exists, so within
                // this block, as in every other, each key may appear only once. A 38th line that
                // reuses a key would make construction fail for this language code alone. Values,
                // unlike keys, may repeat, as the entries for "133" and "60090" show.
                case 1: //Hebrew
                    // Insertion order within a block does not affect lookups. The enumeration
                    // order of Dictionary is also not specified, so code that lists the entries
                    // should sort them rather than rely on the order of these Add calls.
                    FormTypes.Add("149", "הצעת מחיר");
                    FormTypes.Add("139", "הזמנה");
                    FormTypes.Add("140", "תעודת משלוח");
                    FormTypes.Add("180", "החזרה");
                    FormTypes.Add("65300", "חשבונית מקדמה - לקוח");
                    FormTypes.Add("65308", "בקשה למקדמה - לקוח");
                    FormTypes.Add("133", "חשבונית מס");
                    // Same display text as key "133" two lines up. A reverse search from text to
                    // code is therefore ambiguous in this table and in most others: searching the
                    // values for this text finds two keys, and which one comes first depends on
                    // the unspecified enumeration order.
                    FormTypes.Add("60090", "חשבונית מס");
                    FormTypes.Add("60091", "חשבונית שריון");
                    FormTypes.Add("179", "חשבונית מס זיכוי");
                    // This key is nine digits, far longer than the others, but as a string it
                    // needs no special handling here. Converted to a number elsewhere, it fits in
                    // int yet exceeds the range of short and ushort.
                    FormTypes.Add("540000988", "הצעת מחיר לקנייה");
                    FormTypes.Add("142", "הזמנת רכש");
                    FormTypes.Add("143", "תעודת משלוח רכש");
                    FormTypes.Add("182", "החזרת רכש");
                    FormTypes.Add("65301", "חשבונית מקדמה - ספק");
                    FormTypes.Add("65309", "בקשה למקדמה - ספק");
                    FormTypes.Add("141", "תעודת רכש");
                    FormTypes.Add("60092", "חשבונית שריון רכש");
                    FormTypes.Add("181", "זיכוי\u00A0רכש");
                    FormTypes.Add("60110", "קריאת שירות");
                    FormTypes.Add("60150", "כרטיס ציוד לקוח");
                    FormTypes.Add("60126", "חוזה שירות");
                    FormTypes.Add("60120", "פתרון ממאגר המידע");
                    FormTypes.Add("651", "פעילות");
                    FormTypes.Add("170", "קבלות");
                    FormTypes.Add("426", "תשלומים\u00A0לספקים");
                    FormTypes.Add("320", "הזדמנות מכירה");
                    FormTypes.Add("60014", "אשף הגבייה");
                    FormTypes.Add("85", "רשימת איסוף");
                    FormTypes.Add("672", "הגדרת עץ מוצר");
                    FormTypes.Add("940", "העברה בין מחסנים");
                    FormTypes.Add("720", "יציאה כללית מהמלאי");
                    FormTypes.Add("721", "כניסה כללית למלאי");
                    FormTypes.Add("65213", "יציאה כללית מהמלאי לייצור");
                    FormTypes.Add("65214", "קבלה מייצור");
                    FormTypes.Add("392", "תנועת יומן");
                    FormTypes.Add("60100", "ניהול עובדים");

                    // Each case section ends in break because C# does not let control fall from
                    // one non-empty section into the next; deleting it is a compile error, not a
                    // silent merge of two tables. After break, control leaves the switch and the
                    // constructor returns with the filled dictionary.
                    break;
                // This table and the one under label 8 have the same keys and mostly the same
                // texts, but the wording differs. Here the texts use "A/R", "A/P" and "Credit
                // Memo", and key "940" maps to "Inventory Transfer". Under label 8 these become
                // "AR", "AP", "Credit Note" and "Stock Transfer". So FormTypes["179"] gives "A/R
                // Credit Memo" for code 3 and "AR Credit Note" for code 8.
                case 3: //English
                    // Worked lookup: after new ObjectNameTranslation(3), FormTypes["149"] is found
                    // among these entries and returns "Sales Quotation". After new
                    // ObjectNameTranslation(9), the same key returns "Angebot" instead.
                    FormTypes.Add("149", "Sales Quotation");
                    FormTypes.Add("139", "Sales Order");
                    FormTypes.Add("140", "Delivery");
                    FormTypes.Add("180", "Return");
                    FormTypes.Add("65300", "A/R Down Payment Invoice");
                    FormTypes.Add("65308", "A/R Down Payment Request");
                    FormTypes.Add("133", "A/R Invoice");
                    FormTypes.Add("60090", "A/R Invoice");
                    FormTypes.Add("60091", "A/R Reserve Invoice");
                    FormTypes.Add("179", "A/R Credit Memo");
                    FormTypes.Add("540000988", "Purchase Quotation");
                    FormTypes.Add("142", "Purchase Order");
                    FormTypes.Add("143", "Goods Receipt PO");
                    FormTypes.Add("182", "Goods Return");
                    FormTypes.Add("65301", "A/P Down Payment Invoice");
                    FormTypes.Add("65309", "A/P Down Payment Request");
                    FormTypes.Add("141", "A/P Invoice");
                    FormTypes.Add("60092", "A/P Reserve Invoice");
                    FormTypes.Add("181", "A/P Credit Memo");
                    FormTypes.Add("60110", "Service Call");
                    FormTypes.Add("60150", "Customer Equipment Card");
                    FormTypes.Add("60126", "Service Contract");
                    FormTypes.Add("60120", "Solutions Knowledge Base");
                    FormTypes.Add("651", "Activity");
                    FormTypes.Add("170", "Incoming Payments");
                    FormTypes.Add("426", "Outgoing Payments");
                    FormTypes.Add("320", "Sales Opportunity");
                    FormTypes.Add("60014", "Dunning Wizard");
                    FormTypes.Add("85", "Pick List");
                    FormTypes.Add("672", "Bill of Materials");
                    FormTypes.Add("940", "Inventory Transfer");
                    FormTypes.Add("720", "Goods Issue");
                    FormTypes.Add("721", "Goods Receipt");
                    FormTypes.Add("65213", "Issue for Production");
                    FormTypes.Add("65214", "Receipt from Production");
                    FormTypes.Add("392", "Journal Entry");
                    FormTypes.Add("60100", "Employee Master Data");

                    break;
                // Besides the shared text for "133" and "60090", keys "143" and "721" both map to
                // "Godsmottagning", so this table has two pairs of keys with identical values. The
                // return keys "180" and "182" keep separate texts in this block.
                case 20://Swedish
                    FormTypes.Add("149", "Offert");
                    FormTypes.Add("139", "Kundorder");
                    FormTypes.Add("140", "Leverans");
                    FormTypes.Add("180", "Retur Kund");
                    FormTypes.Add("65300", "Kundförskottsfaktura");
                    FormTypes.Add("65308", "Kundförskottsanmodan");
                    FormTypes.Add("133", "Utgående faktura");
                    FormTypes.Add("60090", "Utgående faktura");
                    FormTypes.Add("60091", "Utgående faktura före leverans");
                    FormTypes.Add("179", "Kreditnota");
                    FormTypes.Add("540000988", "Leverantörsoffert");
                    FormTypes.Add("142", "Beställning");
                    FormTypes.Add("143", "Godsmottagning");
                    FormTypes.Add("182", "Retur Leverantör");
                    FormTypes.Add("65301", "Leverantörsförskottsfaktura");
                    FormTypes.Add("65309", "Leverantörsförskottsanmodan");
                    FormTypes.Add("141", "Ankommande faktura");
                    FormTypes.Add("60092", "Ankommande faktura före leverans");
                    FormTypes.Add("181", "Inköpskreditnota");
                    FormTypes.Add("60110", "Serviceavrop");
                    FormTypes.Add("60150", "Basdata kundutrustning");
                    FormTypes.Add("60126", "Serviceavtal");
                    FormTypes.Add("60120", "Lösningsdatabas");
                    FormTypes.Add("651", "Aktivitet");
                    FormTypes.Add("170", "Ankommande betalningar");
                    FormTypes.Add("426", "Utgående betalningar");
                    FormTypes.Add("320", "Affärsmöjlighet");
                    FormTypes.Add("60014", "Betalningspåminnelser");
                    FormTypes.Add("85", "Plocklista");
                    FormTypes.Add("672", "Stycklista");
                    FormTypes.Add("940", "Omlagring");
                    FormTypes.Add("720", "Godsuttag");
                    // Identical to the value for key "143". A display built only from these texts
                    // cannot tell the two form types apart; the key has to be kept alongside the
                    // name.
                    FormTypes.Add("721", "Godsmottagning");
                    FormTypes.Add("65213", "Uttag för produktion");
                    FormTypes.Add("65214", "Inlev. från produktion");
                    FormTypes.Add("392", "Journalbokning");
                    FormTypes.Add("60100", "Personalbasdata");

                    break;
                // Keys "133" and "60090" share "Facture client". The return entries stay distinct:
                // "180" is "Retour client" and "182" is "Retours". Keys "143" and "721" also stay
                // distinct. Several texts contain apostrophes, for example keys "65300" and "142",
                // so any consumer that embeds them in single-quoted text has to escape them.
                case 22: //french
                    FormTypes.Add("149", "Offre/Devis client");
                    FormTypes.Add("139", "Commande client");
                    FormTypes.Add("140", "Livraison client");
                    FormTypes.Add("180", "Retour client");
                    FormTypes.Add("65300", "Facture d'acompte client");
                    FormTypes.Add("65308", "Demande d'acompte client");
                    FormTypes.Add("133", "Facture client");
                    FormTypes.Add("60090", "Facture client");
                    FormTypes.Add("60091", "Facture de pré-paiement client");
                    FormTypes.Add("179", "Avoir client");
                    FormTypes.Add("540000988", "Appel d'offres");
                    FormTypes.Add("142", "Commande fournisseur");
                    FormTypes.Add("143", "Réception de marchandises");
                    FormTypes.Add("182", "Retours");
                    FormTypes.Add("65301", "Facture d'acompte fournisseur");
                    FormTypes.Add("65309", "Demande d'acompte fournisseur");
                    FormTypes.Add("141", "Facture fournisseur");
                    FormTypes.Add("60092", "Facture de pré-paiement fournisseur");
                    FormTypes.Add("181", "Avoir fournisseur");
                    FormTypes.Add("60110", "Appel client");
                    FormTypes.Add("60150", "Fiche équipement client");
                    FormTypes.Add("60126", "Contrat de maintenance");
                    FormTypes.Add("60120", "Base de connaissances");
                    FormTypes.Add("651", "Activité");
                    FormTypes.Add("170", "Encaissement");
                    FormTypes.Add("426", "Décaissement");
                    FormTypes.Add("320", "Opportunité");
                    FormTypes.Add("60014", "Assistant de relance client");
                    FormTypes.Add("85", "Liste de prélèvement");
                    FormTypes.Add("672", "Nomenclature");
                    FormTypes.Add("940", "Transfert de stock");
                    FormTypes.Add("720", "Sortie de marchandises");
                    FormTypes.Add("721", "Entrée de marchandises");
                    FormTypes.Add("65213", "Sortie pour production");
                    FormTypes.Add("65214", "Entrée en stock des produits fabriqués");
                    FormTypes.Add("392", "Ecriture au journal");
                    FormTypes.Add("60100", "Données de base des salariés");

                    break;
                // Keys "133" and "60090" share "Factura de clientes". This table overlaps heavily
                // with the one under label 25: keys such as "149", "140", "180", "65300", "720"
                // and "721" map to the same texts in both. Others differ. For example, "139" is
                // "Pedido de cliente" here and "Orden de venta" there, and "392" is "Asiento" here
                // and "Registro en el diario" there.
                case 23: //spanish
                    FormTypes.Add("149", "Oferta de ventas");
                    FormTypes.Add("139", "Pedido de cliente");
                    FormTypes.Add("140", "Entrega");
                    FormTypes.Add("180", "Devolución");
                    FormTypes.Add("65300", "Factura de anticipo de clientes");
                    FormTypes.Add("65308", "Solicitud de anticipo de clientes");
                    FormTypes.Add("133", "Factura de clientes");
                    FormTypes.Add("60090", "Factura de clientes");
                    FormTypes.Add("60091", "Factura reserva de clientes");
                    FormTypes.Add("179", "Abono de clientes");
                    FormTypes.Add("540000988", "Solicitud de pedido");
                    FormTypes.Add("142", "Pedido");
                    FormTypes.Add("143", "Entrada Mercancías (Pedido)");
                    FormTypes.Add("182", "Devolución de mercancías");
                    FormTypes.Add("65301", "Factura de anticipo de proveedores");
                    FormTypes.Add("65309", "Solicitud de anticipo de proveedores");
                    FormTypes.Add("141", "Factura proveedores");
                    FormTypes.Add("60092", "Factura de reserva de proveedores");
                    FormTypes.Add("181", "Abono de proveedores");
                    FormTypes.Add("60110", "Llamada de servicio");
                    FormTypes.Add("60150", "Tarjeta equipo cliente");
                    FormTypes.Add("60126", "Contrato de servicio");
                    FormTypes.Add("60120", "Soluciones de conocimiento");
                    FormTypes.Add("651", "Actividad");
                    FormTypes.Add("170", "Cobros");
                    FormTypes.Add("426", "Pagos");
                    FormTypes.Add("320", "Oportunidades");
                    FormTypes.Add("60014", "Asistente de reclamaciones");
                    FormTypes.Add("85", "Lista de picking");
                    FormTypes.Add("672", "Lista de materiales");
                    FormTypes.Add("940", "Traslado");
                    FormTypes.Add("720", "Salida de mercancías");
                    FormTypes.Add("721", "Entrada de mercancías");
                    FormTypes.Add("65213", "Emisión para producción");
                    FormTypes.Add("65214", "Recibo de producción");
                    FormTypes.Add("392", "Asiento");
                    FormTypes.Add("60100", "Datos maestros empleado");

                    break;
                // This table has two pairs of keys with identical values. One is "133" with
                // "60090". The other is "65300" with "65308", which both read "Продажа: счет на
                // предоплату". The purchase-side counterparts, "65301" and "65309", hold different
                // texts, as do "143" and "721".
                case 24: //russian
                    FormTypes.Add("149", "Предложение");
                    FormTypes.Add("139", "Заказ");
                    FormTypes.Add("140", "Отгрузка");
                    FormTypes.Add("180", "Возврат");
                    FormTypes.Add("65300", "Продажа: счет на предоплату");
                    // Same text as key "65300" on the line above. The other tables give "65300"
                    // and "65308" different texts, so only here does a text-to-key search fail to
                    // separate those two form types.
                    FormTypes.Add("65308", "Продажа: счет на предоплату");
                    FormTypes.Add("133", "Продажа");
                    FormTypes.Add("60090", "Продажа");
                    FormTypes.Add("60091", "Продажа без отгрузки");
                    FormTypes.Add("179", "Корректировка продажи");
                    FormTypes.Add("540000988", "Предложение поставщика");
                    FormTypes.Add("142", "Заказ на закупку");
                    FormTypes.Add("143", "Поступление");
                    FormTypes.Add("182", "Возврат поставщику");
                    FormTypes.Add("65301", "Закупка: счет на предоплату");
                    FormTypes.Add("65309", "Входящий счет на предоплату");
                    FormTypes.Add("141", "Закупка");
                    FormTypes.Add("60092", "Закупка без поставки");
                    FormTypes.Add("181", "Корректировка закупки");
                    FormTypes.Add("60110", "Сервисная заявка");
                    FormTypes.Add("60150", "Карта учета объектов сервиса");
                    FormTypes.Add("60126", "Сервисный договор");
                    FormTypes.Add("60120", "База решений");
                    FormTypes.Add("651", "Активность");
                    FormTypes.Add("170", "Входящие платежи");
                    FormTypes.Add("426", "Исходящие платежи");
                    FormTypes.Add("320", "Возможность продажи");
                    FormTypes.Add("60014", "Ассистент напоминаний");
                    FormTypes.Add("85", "Комплектовочная ведомость");
                    FormTypes.Add("672", "Спецификация");
                    FormTypes.Add("940", "Перемещение запасов");
                    FormTypes.Add("720", "Выбытие товара");
                    FormTypes.Add("721", "Поступление товара");
                    FormTypes.Add("65213", "Списание в производство");
                    FormTypes.Add("65214", "Поступление из сборки");
                    FormTypes.Add("392", "Бухгалтерская операция");
                    FormTypes.Add("60100", "Основные данные сотрудников");

                    break;
                // The only table in which keys "133" and "60090" map to different texts: "133" is
                // "Factura de clientes" and "60090" is "Factura de deudores". A caller that treats
                // those two keys as interchangeable gets different labels only when the language
                // code is 25. Everywhere else the pair yields one shared name.
                case 25: //mexican
                    FormTypes.Add("149", "Oferta de ventas");
                    FormTypes.Add("139", "Orden de venta");
                    FormTypes.Add("140", "Entrega");
                    FormTypes.Add("180", "Devolución");
                    FormTypes.Add("65300", "Factura de anticipo de clientes");
                    FormTypes.Add("65308", "Solicitud de anticipo de clientes");
                    FormTypes.Add("133", "Factura de clientes");
                    FormTypes.Add("60090", "Factura de deudores");
                    FormTypes.Add("60091", "Factura de reserva de clientes");
                    FormTypes.Add("179", "Nota de crédito de clientes");
                    FormTypes.Add("540000988", "Oferta de compra");
                    FormTypes.Add("142", "Orden de Compra");
                    FormTypes.Add("143", "Entrada de mercancías");
                    FormTypes.Add("182", "Devolución de mercancías");
                    FormTypes.Add("65301", "Factura anticipo de proveedores");
                    FormTypes.Add("65309", "Solicitud de anticipo de proveedor");
                    FormTypes.Add("141", "Factura de proveedores");
                    FormTypes.Add("60092", "Factura reserv.acreedores");
                    FormTypes.Add("181", "Nota de crédito proveedores");
                    FormTypes.Add("60110", "Llamada de servicio");
                    FormTypes.Add("60150", "Tarjeta del equipo del cliente");
                    FormTypes.Add("60126", "Contrato de servicio");
                    FormTypes.Add("60120", "Base de datos de soluciones");
                    FormTypes.Add("651", "Actividad");
                    FormTypes.Add("170", "Pagos recibidos");
                    FormTypes.Add("426", "Pagos efectuados");
                    FormTypes.Add("320", "Oportunidades de Ventas");
                    FormTypes.Add("60014", "Asistente de reclamación");
                    FormTypes.Add("85", "Lista de picking");
                    FormTypes.Add("672", "Lista de materiales");
                    FormTypes.Add("940", "Transferencia de stock");
                    FormTypes.Add("720", "Salida de mercancías");
                    FormTypes.Add("721", "Entrada de mercancías");
                    FormTypes.Add("65213", "Emisión para producción");
                    FormTypes.Add("65214", "Recibo de producción");
                    FormTypes.Add("392", "Registro en el diario");
                    FormTypes.Add("60100", "Datos maestros empleado");

                    break;
                // Keys "143" and "721" share "Príjem materiálu", and "133" and "60090" share
                // "Prodej - faktura". Several texts use " - " between a prefix and the document
                // name, and some are abbreviated with periods, for example key "85". Code that
                // splits or trims these names must allow for both.
                case 26: //Czech
                    FormTypes.Add("149", "Nabídka");
                    FormTypes.Add("139", "Zakázka odberatele");
                    FormTypes.Add("140", "Dodávka");
                    FormTypes.Add("180", "Vrácená dodávka");
                    FormTypes.Add("65300", "Prodej - danový doklad k záloze");
                    FormTypes.Add("65308", "Prodej - požadavek na zálohu");
                    FormTypes.Add("133", "Prodej - faktura");
                    FormTypes.Add("60090", "Prodej - faktura");
                    FormTypes.Add("60091", "Prodej - faktura pred dodávkou");
                    FormTypes.Add("179", "Prodej - dobropis");
                    FormTypes.Add("540000988", "Poptávka");
                    FormTypes.Add("142", "Objednávka");
                    FormTypes.Add("143", "Príjem materiálu");
                    FormTypes.Add("182", "Nákup - vrácené dodávky");
                    FormTypes.Add("65301", "Nákup - danový doklad k záloze");
                    FormTypes.Add("65309", "Nákup - požadavek na zálohu");
                    FormTypes.Add("141", "Nákup - faktura");
                    FormTypes.Add("60092", "Nákup - faktura - pred dodávkou");
                    FormTypes.Add("181", "Nákup - dobropis");
                    FormTypes.Add("60110", "Servisní hlášení");
                    FormTypes.Add("60150", "Kmenová data vybavení zákazníka");
                    FormTypes.Add("60126", "Servisní smlouva");
                    FormTypes.Add("60120", "Databáze rešení");
                    FormTypes.Add("651", "Cinnost");
                    FormTypes.Add("170", "Došlé platby");
                    FormTypes.Add("426", "Odeslané platby");
                    FormTypes.Add("320", "Príležitost");
                    FormTypes.Add("60014", "Asistent upomínání");
                    FormTypes.Add("85", "Seznam mater.k odberu");
                    FormTypes.Add("672", "Kusovník");
                    FormTypes.Add("940", "Preskladnení zásob");
                    FormTypes.Add("720", "Výdej materiálu");
                    FormTypes.Add("721", "Príjem materiálu");
                    FormTypes.Add("65213", "Výdej do výroby");
                    FormTypes.Add("65214", "Príjem z výroby");
                    FormTypes.Add("392", "Zápis do deníku");
                    FormTypes.Add("60100", "Kmenová data pracovníku");

                    break;
                // Keys "133" and "60090" share "Odoslaná faktúra". Unlike the table under label
                // 26, where "143" and "721" coincide, here they differ: "Príjemka" versus "Príjem
                // materiálu". Several values match that table exactly, including "140", "142",
                // "170" and "672".
                case 27: //Slovak
                    FormTypes.Add("149", "Ponuka");
                    FormTypes.Add("139", "Zákazka odberateľa");
                    FormTypes.Add("140", "Dodávka");
                    FormTypes.Add("180", "Vrátená dodávka");
                    FormTypes.Add("65300", "Predaj - zálohová faktúra");
                    FormTypes.Add("65308", "Predaj - požiadavka na zálohu");
                    FormTypes.Add("133", "Odoslaná faktúra");
                    FormTypes.Add("60090", "Odoslaná faktúra");
                    FormTypes.Add("60091", "Odoslaná rezervujúca faktúra");
                    FormTypes.Add("179", "Dobropis z predaja");
                    FormTypes.Add("540000988", "Požiadavka na ponuku");
                    FormTypes.Add("142", "Objednávka");
                    FormTypes.Add("143", "Príjemka");
                    FormTypes.Add("182", "Vrátená príjemka");
                    FormTypes.Add("65301", "Nákup - zálohová faktúra");
                    FormTypes.Add("65309", "Nákup - požiadavka na zálohu");
                    FormTypes.Add("141", "Došlá faktúra");
                    FormTypes.Add("60092", "Došlá rezervujúca faktúra");
                    FormTypes.Add("181", "Dobropis z nákupu");
                    FormTypes.Add("60110", "Servisné volanie");
                    FormTypes.Add("60150", "Karta predaných materiálov");
                    FormTypes.Add("60126", "Servisná zmluva");
                    FormTypes.Add("60120", "Databáza riešení");
                    FormTypes.Add("651", "Aktivita");
                    FormTypes.Add("170", "Došlé platby");
                    FormTypes.Add("426", "Odoslané platby");
                    FormTypes.Add("320", "Príležitosť");
                    FormTypes.Add("60014", "Pomocník pri upomínaní");
                    FormTypes.Add("85", "Zozn.mat.na odber");
                    FormTypes.Add("672", "Kusovník");
                    FormTypes.Add("940", "Preskladnenie zásob");
                    FormTypes.Add("720", "Výdaj materiálu");
                    FormTypes.Add("721", "Príjem materiálu");
                    FormTypes.Add("65213", "Výdaj do výroby");
                    FormTypes.Add("65214", "Príjem z výroby");
                    FormTypes.Add("392", "Účtovný zápis");
                    FormTypes.Add("60100", "Kmeňové dáta pracovníka");

                    break;
                // Keys "180" and "182" both map to "반품", and "133" and "60090" both map to "A/R
                // 송장". Some texts mix scripts: key "672" is the Latin "BOM" alone, and "143" ends
                // in "PO". Code that checks a text for one script cannot assume each table keeps
                // to a single script.
                case 28: //Korean
                    FormTypes.Add("149", "판매 견적");
                    FormTypes.Add("139", "판매 오더");
                    FormTypes.Add("140", "납품");
                    FormTypes.Add("180", "반품");
                    FormTypes.Add("65300", "A/R 선금 송장");
                    FormTypes.Add("65308", "A/R 선금 요청");
                    FormTypes.Add("133", "A/R 송장");
                    FormTypes.Add("60090", "A/R 송장");
                    FormTypes.Add("60091", "A/R 예약 송장");
                    FormTypes.Add("179", "A/R 대변 메모");
                    FormTypes.Add("540000988", "구매 견적");
                    FormTypes.Add("142", "구매 오더");
                    FormTypes.Add("143", "입고 PO");
                    FormTypes.Add("182", "반품");
                    FormTypes.Add("65301", "A/P 선금 송장");
                    FormTypes.Add("65309", "A/P 선금 요청");
                    FormTypes.Add("141", "A/P 송장");
                    FormTypes.Add("60092", "A/P 예약 송장");
                    FormTypes.Add("181", "A/P 대변 메모");
                    FormTypes.Add("60110", "서비스 호출");
                    FormTypes.Add("60150", "고객 장비 카드");
                    FormTypes.Add("60126", "서비스 계약");
                    FormTypes.Add("60120", "솔루션 지식 DB");
                    FormTypes.Add("651", "액티비티");
                    FormTypes.Add("170", "입금");
                    FormTypes.Add("426", "지급");
                    FormTypes.Add("320", "영업 기회");
                    FormTypes.Add("60014", "독촉 마법사");
                    FormTypes.Add("85", "피킹 리스트");
                    FormTypes.Add("672", "BOM");
                    FormTypes.Add("940", "재고 이전");
                    FormTypes.Add("720", "출고");
                    FormTypes.Add("721", "입고");
                    FormTypes.Add("65213", "생산 출고");
                    FormTypes.Add("65214", "생산 입고");
                    FormTypes.Add("392", "분개");
                    FormTypes.Add("60100", "사원 마스터 데이터");

                    break;
                // Keys "133" and "60090" share "Nota Fiscal de Saída". This table and the one
                // under label 19 have some identical texts, such as those for "149", "540000988",
                // "143" and "60120". They differ elsewhere; for example, "139" is "Pedido de
                // venda" here and "Ordem de venda" there.
                case 29: //Brazilian Portuguese
                    FormTypes.Add("149", "Cotação de vendas");
                    FormTypes.Add("139", "Pedido de venda");
                    FormTypes.Add("140", "Entrega");
                    FormTypes.Add("180", "Devolução");
                    FormTypes.Add("65300", "Adiantamento de cliente");
                    FormTypes.Add("65308", "Solicitação de adiantamento C/R");
                    FormTypes.Add("133", "Nota Fiscal de Saída");
                    FormTypes.Add("60090", "Nota Fiscal de Saída");
                    FormTypes.Add("60091", "NF de Entrega Futura");
                    FormTypes.Add("179", "Dev.Nota Fiscal Saída");
                    FormTypes.Add("540000988", "Cotação de compra");
                    FormTypes.Add("142", "Pedido de compra");
                    FormTypes.Add("143", "Recepção de mercadorias");
                    FormTypes.Add("182", "Devolução de mercadorias");
                    FormTypes.Add("65301", "Adiantamento para fornecedor");
                    FormTypes.Add("65309", "Solicitação de adiantamento C/P");
                    FormTypes.Add("141", "Nota Fiscal de Entrada");
                    FormTypes.Add("60092", "NF Recebimento Futuro");
                    FormTypes.Add("181", "Dev.Nota Fiscal Entrada");
                    FormTypes.Add("60110", "Chamado de serviço");
                    FormTypes.Add("60150", "Cartão de equipamento do cliente");
                    FormTypes.Add("60126", "Contrato de serviço");
                    FormTypes.Add("60120", "Base de conhecimentos de soluções");
                    FormTypes.Add("651", "Atividade");
                    FormTypes.Add("170", "Contas a receber");
                    FormTypes.Add("426", "Contas a pagar");
                    FormTypes.Add("320", "Oportunidade de vendas");
                    FormTypes.Add("60014", "Assistente de advertência");
                    FormTypes.Add("85", "Lista de picking");
                    FormTypes.Add("672", "Estrutura de produtos");
                    FormTypes.Add("940", "Transferência do estoque");
                    FormTypes.Add("720", "Saída de mercadorias");
                    FormTypes.Add("721", "Entrada de mercadoria");
                    FormTypes.Add("65213", "Saída de insumos");
                    FormTypes.Add("65214", "Entrada de produto acabado");
                    FormTypes.Add("392", "Lançamento contábil manual");
                    FormTypes.Add("60100", "Cadastro de colaboradores");
                    
                    break;
                // Keys "133" and "60090" share one text, and every other value in this table is
                // distinct from the rest. The value for "140" contains a slash, which matters to
                // any code that uses these names as file or path segments.
                case 30: //Japanese
                    FormTypes.Add("149", "販売見積");
                    FormTypes.Add("139", "受注");
                    FormTypes.Add("140", "出荷/納入");
                    FormTypes.Add("180", "返品");
                    FormTypes.Add("65300", "売掛前受金請求書");
                    FormTypes.Add("65308", "売掛前受金依頼");
                    FormTypes.Add("133", "売掛請求書");
                    FormTypes.Add("60090", "売掛請求書");
                    FormTypes.Add("60091", "売掛予約請求書");
                    FormTypes.Add("179", "売掛クレジットメモ");
                    FormTypes.Add("540000988", "購買見積");
                    FormTypes.Add("142", "購買発注");
                    FormTypes.Add("143", "購買入庫");
                    FormTypes.Add("182", "購買返品");
                    FormTypes.Add("65301", "買掛前払金請求書");
                    FormTypes.Add("65309", "買掛前払金依頼");
                    FormTypes.Add("141", "購買請求書");
                    FormTypes.Add("60092", "購買予約請求書");
                    FormTypes.Add("181", "購買クレジットメモ");
                    FormTypes.Add("60110", "サービスコール");
                    FormTypes.Add("60150", "得意先別登録商品カード");
                    FormTypes.Add("60126", "サービス契約");
                    FormTypes.Add("60120", "ナレッジベースソリューション");
                    FormTypes.Add("651", "アクティビティ");
                    FormTypes.Add("170", "入金");
                    FormTypes.Add("426", "出金");
                    FormTypes.Add("320", "販売案件");
                    FormTypes.Add("60014", "督促ウィザード");
                    FormTypes.Add("85", "ピッキングリスト");
                    FormTypes.Add("672", "部品構成表");
                    FormTypes.Add("940", "在庫転送");
                    FormTypes.Add("720", "出庫");
                    FormTypes.Add("721", "入庫");
                    FormTypes.Add("65213", "生産出庫");
                    FormTypes.Add("65214", "完成入庫");
                    FormTypes.Add("392", "仕訳伝票");
                    FormTypes.Add("60100", "従業員マスタ");
                    
                    break;
                // This label is 5 but sits after 30 in the source. The switch matches by value, so
                // where a section sits among the others changes nothing. Keys "133" and "60090"
                // share "Faktura". The remaining values in this block differ from one another,
                // including "180" ("Zwroty") and "182" ("Zwrot").
                case 5:  //Polish
                    FormTypes.Add("149", "Oferta");
                    FormTypes.Add("139", "Zlecenie sprzedaży");
                    FormTypes.Add("140", "Dokument Wz");
                    FormTypes.Add("180", "Zwroty");
                    FormTypes.Add("65300", "Faktura za zaliczkę z tyt. sprzedaży");
                    FormTypes.Add("65308", "Żądanie zaliczki z tyt. sprzedaży");
                    FormTypes.Add("133", "Faktura");
                    FormTypes.Add("60090", "Faktura");
                    FormTypes.Add("60091", "Faktura rezerwująca sprzedaży");
                    FormTypes.Add("179", "Anulowanie faktury");
                    FormTypes.Add("540000988", "Oferta zakupu");
                    FormTypes.Add("142", "Zamówienie zakupu");
                    FormTypes.Add("143", "Dokument Pz");
                    FormTypes.Add("182", "Zwrot");
                    FormTypes.Add("65301", "Faktura za zaliczkę z tyt. zakupu");
                    FormTypes.Add("65309", "Żądanie zaliczki z tyt. zakupu");
                    FormTypes.Add("141", "Faktura zakupu");
                    FormTypes.Add("60092", "Faktura rezerwująca zakupu");
                    FormTypes.Add("181", "Anulowanie faktury zakupu");
                    FormTypes.Add("60110", "Zgłoszenie serwisowe");
                    FormTypes.Add("60150", "Kartoteka urządzenia");
                    FormTypes.Add("60126", "Umowa serwisowa");
                    FormTypes.Add("60120", "Baza danych rozwiązań");
                    FormTypes.Add("651", "Działanie");
                    FormTypes.Add("170", "Płatności przychodzące");
                    FormTypes.Add("426", "Płatności wychodzące");
                    FormTypes.Add("320", "Szansa sprzedaży");
                    FormTypes.Add("60014", "Kreator monitów");
                    FormTypes.Add("85", "Lista pobrania");
                    FormTypes.Add("672", "Drzewo produktu");
                    FormTypes.Add("940", "Przesunięcie magazynowe");
                    FormTypes.Add("720", "Wydanie materiałów");
                    FormTypes.Add("721", "Przyjęcie materiałów");
                    FormTypes.Add("65213", "Wydanie do produkcji");
                    FormTypes.Add("65214", "Przyjęcie z produkcji");
                    FormTypes.Add("392", "Zapis księgowy");
                    FormTypes.Add("60100", "Dane podstawowe pracownika");

                    break;
                // Besides "133" and "60090", two more pairs of keys share a text here: "180" and
                // "182" both read "Returnering", and "143" and "721" both read "Varetilgang". Key
                // "940" has the same text, "Omlagring", as under label 20.
                case 11: // Danish
                    FormTypes.Add("149", "Tilbud");
                    FormTypes.Add("139", "Kundeordre");
                    FormTypes.Add("140", "Levering");
                    FormTypes.Add("180", "Returnering");
                    FormTypes.Add("65300", "Udgående forudbetalingsfaktura");
                    FormTypes.Add("65308", "Udgående forudbetalingsanmodning");
                    FormTypes.Add("133", "Udgående faktura");
                    FormTypes.Add("60090", "Udgående faktura");
                    FormTypes.Add("60091", "Udgående forfaktura");
                    FormTypes.Add("179", "Udgående kreditnota");
                    FormTypes.Add("540000988", "Leverandørforespørgsel");
                    FormTypes.Add("142", "Indkøbsordre");
                    FormTypes.Add("143", "Varetilgang");
                    FormTypes.Add("182", "Returnering");
                    FormTypes.Add("65301", "Indgående forudbetalingsfaktura");
                    FormTypes.Add("65309", "Indgående forudbetalingsanmodning");
                    FormTypes.Add("141", "Indgående faktura");
                    FormTypes.Add("60092", "Indgående forfaktura");
                    FormTypes.Add("181", "Indgående kreditnota");
                    FormTypes.Add("60110", "Servicekald");
                    FormTypes.Add("60150", "Stamdata for kundeequipment");
                    FormTypes.Add("60126", "Servicekontrakt");
                    FormTypes.Add("60120", "Løsningsdatabase");
                    FormTypes.Add("651", "Aktivitet");
                    FormTypes.Add("170", "Indgående betalinger");
                    FormTypes.Add("426", "Udgående betalinger");
                    FormTypes.Add("320", "Salgsmulighed");
                    FormTypes.Add("60014", "Rykkerassistent");
                    FormTypes.Add("85", "Plukliste");
                    FormTypes.Add("672", "Stykliste");
                    FormTypes.Add("940", "Omlagring");
                    FormTypes.Add("720", "Vareafgang");
                    FormTypes.Add("721", "Varetilgang");
                    FormTypes.Add("65213", "Udlevering for produktion");
                    FormTypes.Add("65214", "Tilgang fra produktion");
                    FormTypes.Add("392", "Finanspostering");
                    FormTypes.Add("60100", "Medarbejderstamdata");

                    break;
                // Keys "180" and "182" share "Retur", "143" and "721" share "Varemottak", and
                // "133" and "60090" share "Utgående faktura", the same text those keys carry under
                // label 20. The values for "149" and "60120" are equal to those under label 11.
                case 12: // Norwegian
                    FormTypes.Add("149", "Tilbud");
                    FormTypes.Add("139", "Salgsordre");
                    FormTypes.Add("140", "Levering");
                    FormTypes.Add("180", "Retur");
                    FormTypes.Add("65300", "Faktura for utgående forskuddsbetaling");
                    FormTypes.Add("65308", "Forespørsel om utgående forskuddsbetaling");
                    FormTypes.Add("133", "Utgående faktura");
                    FormTypes.Add("60090", "Utgående faktura");
                    FormTypes.Add("60091", "Utgående forhåndsfaktura");
                    FormTypes.Add("179", "Utgående kreditnota");
                    FormTypes.Add("540000988", "Leverandørtilbud");
                    FormTypes.Add("142", "Innkjøpsordre");
                    FormTypes.Add("143", "Varemottak");
                    FormTypes.Add("182", "Retur");
                    FormTypes.Add("65301", "Faktura for inngående forskuddsbetaling");
                    FormTypes.Add("65309", "Forespørsel om inngående forskuddsbetaling");
                    FormTypes.Add("141", "Inngående faktura");
                    FormTypes.Add("60092", "Inngående forhåndsfaktura");
                    FormTypes.Add("181", "Inngående kreditnota");
                    FormTypes.Add("60110", "Serviceanrop");
                    FormTypes.Add("60150", "Stamdata kundeutstyr");
                    FormTypes.Add("60126", "Servicekontrakt");
                    FormTypes.Add("60120", "Løsningsdatabase");
                    FormTypes.Add("651", "Aktivitet");
                    FormTypes.Add("170", "Inng. betalinger");
                    FormTypes.Add("426", "Utg. betalinger");
                    FormTypes.Add("320", "Salgsmulighet");
                    FormTypes.Add("60014", "Veiviser for purring");
                    FormTypes.Add("85", "Plukkliste");
                    FormTypes.Add("672", "Stykkliste");
                    FormTypes.Add("940", "Lageroverføring");
                    FormTypes.Add("720", "Vareuttak");
                    FormTypes.Add("721", "Varemottak");
                    FormTypes.Add("65213", "Uttak for produksjon");
                    FormTypes.Add("65214", "Inntak fra produksjon");
                    FormTypes.Add("392", "Bilagsregistrering");
                    FormTypes.Add("60100", "Medarbeiderstamdata");

                    break;
                // Keys "143" and "721" both map to "Entrata merci", in addition to the usual
                // shared text for "133" and "60090". The return keys "180" and "182" stay
                // distinct. Capitalisation varies within the table (compare "179" with "139"), so
                // a case-sensitive comparison against typed text can miss entries.
                case 13: //Italy
                    FormTypes.Add("149", "Offerta di vendita");
                    FormTypes.Add("139", "Ordine cliente");
                    FormTypes.Add("140", "Consegna");
                    FormTypes.Add("180", "Reso cliente");
                    FormTypes.Add("65300", "Fattura anticipo cliente");
                    FormTypes.Add("65308", "Richiesta anticipo cliente");
                    FormTypes.Add("133", "Fattura di vendita");
                    FormTypes.Add("60090", "Fattura di vendita");
                    FormTypes.Add("60091", "Fattura di vendita proforma");
                    FormTypes.Add("179", "Nota di Credito Vendita");
                    FormTypes.Add("540000988", "Richiesta di offerta a fornitore");
                    FormTypes.Add("142", "Ordine d'acquisto");
                    FormTypes.Add("143", "Entrata merci");
                    FormTypes.Add("182", "Reso a Fornitore");
                    FormTypes.Add("65301", "Fattura anticipo da fornitore");
                    FormTypes.Add("65309", "Richiesta anticipo fornitore");
                    FormTypes.Add("141", "Fattura da fornitore");
                    FormTypes.Add("60092", "Fattura proforma da fornitore");
                    FormTypes.Add("181", "Nota di Credito da Fornitore");
                    FormTypes.Add("60110", "Chiamata di servizio");
                    FormTypes.Add("60150", "Scheda anagrafica attrezzatura cliente");
                    FormTypes.Add("60126", "Contratto di servizio");
                    FormTypes.Add("60120", "Database soluzioni");
                    FormTypes.Add("651", "Attività");
                    FormTypes.Add("170", "Pagamenti in entrata");
                    FormTypes.Add("426", "Pagamenti in uscita");
                    FormTypes.Add("320", "Opportunità");
                    FormTypes.Add("60014", "Gestione solleciti");
                    FormTypes.Add("85", "Lista di prelievo");
                    FormTypes.Add("672", "Distinta base");
                    FormTypes.Add("940", "Trasferimento di magazzino");
                    FormTypes.Add("720", "Uscita merci");
                    FormTypes.Add("721", "Entrata merci");
                    FormTypes.Add("65213", "Uscita per produzione");
                    FormTypes.Add("65214", "Entrata da produzione");
                    FormTypes.Add("392", "Registrazione prima nota");
                    FormTypes.Add("60100", "Dati anagrafici dipendenti");

                    break;
                // Keys "133" and "60090" share one text, but the return keys "180" and "182"
                // differ. The values for "170" and "426" use the same characters as under label
                // 15, while others, such as "721", are written differently in the two tables. The
                // two tables therefore cannot stand in for each other.
                case 35: //Traditional Chinese
                    FormTypes.Add("149", "銷售報價");
                    FormTypes.Add("139", "銷售訂單");
                    FormTypes.Add("140", "交貨");
                    FormTypes.Add("180", "銷售退貨");
                    FormTypes.Add("65300", "A/R 訂金發票");
                    FormTypes.Add("65308", "A/R 訂金請求");
                    FormTypes.Add("133", "A/R 發票");
                    FormTypes.Add("60090", "A/R 發票");
                    FormTypes.Add("60091", "A/R 預開發票");
                    FormTypes.Add("179", "A/R 貸項通知單");
                    FormTypes.Add("540000988", "採購報價");
                    FormTypes.Add("142", "採購單");
                    FormTypes.Add("143", "收貨採購單");
                    FormTypes.Add("182", "採購退貨");
                    FormTypes.Add("65301", "A/P 訂金發票");
                    FormTypes.Add("65309", "A/P 訂金請求");
                    FormTypes.Add("141", "A/P 發票");
                    FormTypes.Add("60092", "A/P 預開發票");
                    FormTypes.Add("181", "A/P 貸項通知單");
                    FormTypes.Add("60110", "客服電話");
                    FormTypes.Add("60150", "客戶設備卡");
                    FormTypes.Add("60126", "服務契約");
                    FormTypes.Add("60120", "解決方案知識庫");
                    FormTypes.Add("651", "活動");
                    FormTypes.Add("170", "收款");
                    FormTypes.Add("426", "付款");
                    FormTypes.Add("320", "銷售商機");
                    FormTypes.Add("60014", "催收精靈");
                    FormTypes.Add("85", "撿貨清單");
                    FormTypes.Add("672", "物料表");
                    FormTypes.Add("940", "庫存調撥");
                    FormTypes.Add("720", "發貨");
                    FormTypes.Add("721", "收貨");
                    FormTypes.Add("65213", "生產發貨");
                    FormTypes.Add("65214", "生產收貨");
                    FormTypes.Add("392", "日記帳分錄");
                    FormTypes.Add("60100", "員工主檔資料");
                    
                    break;
                // Three pairs share a text here: "180" and "182" read "Palautus", "143" and "721"
                // read "Tavaranvastaanotto", and "133" and "60090" read "Lähtevä lasku".
                case 17://Finnish
                    FormTypes.Add("149", "Myyntitarjous");
                    FormTypes.Add("139", "Myyntitilaus");
                    FormTypes.Add("140", "Toimitus");
                    FormTypes.Add("180", "Palautus");
                    FormTypes.Add("65300", "Ennakkolasku");
                    FormTypes.Add("65308", "Lähtevän ennakkomaksun pyyntö");
                    FormTypes.Add("133", "Lähtevä lasku");
                    FormTypes.Add("60090", "Lähtevä lasku");
                    FormTypes.Add("60091", "Lähtevä ennakkolasku");
                    FormTypes.Add("179", "Myynnin hyvityslasku");
                    FormTypes.Add("540000988", "Toimittajan tarjous");
                    FormTypes.Add("142", "Ostotilaus");
                    FormTypes.Add("143", "Tavaranvastaanotto");
                    FormTypes.Add("182", "Palautus");
                    FormTypes.Add("65301", "Ennakkomaksulasku");
                    FormTypes.Add("65309", "Saapuvan ennakkomaksun pyyntö");
                    FormTypes.Add("141", "Saapuva lasku");
                    FormTypes.Add("60092", "Saapuva ennakkolasku");
                    FormTypes.Add("181", "Oston hyvityslasku");
                    FormTypes.Add("60110", "Palvelupyyntö");
                    FormTypes.Add("60150", "Asiakkaan laitteen perustiedot");
                    FormTypes.Add("60126", "Palvelusopimus");
                    FormTypes.Add("60120", "Ratkaisutietokanta");
                    FormTypes.Add("651", "Toiminto");
                    FormTypes.Add("170", "Saapuvat maksut");
                    FormTypes.Add("426", "Lähtevät maksut");
                    FormTypes.Add("320", "Mahdollisuus");
                    FormTypes.Add("60014", "Perintäavustaja");
                    FormTypes.Add("85", "Keräilyluettelo");
                    FormTypes.Add("672", "Rakenne");
                    FormTypes.Add("940", "Varastosiirto");
                    FormTypes.Add("720", "Varastostaotto");
                    FormTypes.Add("721", "Tavaranvastaanotto");
                    FormTypes.Add("65213", "Luovutus tuotantoa varten");
                    FormTypes.Add("65214", "Vastaanotto tuotannosta");
                    FormTypes.Add("392", "Päiväkirjakirjaus");
                    FormTypes.Add("60100", "Työntekijän perustiedot");

                    break;
                // Keys "133" and "60090" share one text. Key "60014" mixes the Latin word "Wizard"
                // with Greek, and several values contain "Λ/Ε" or "Λ/Π", which include a slash.
                case 18://Greek
                    FormTypes.Add("149", "Προσφορά Πωλήσεων");
                    FormTypes.Add("139", "Παραγγελία");
                    FormTypes.Add("140", "Παράδοση");
                    FormTypes.Add("180", "Επιστροφή");
                    FormTypes.Add("65300", "Τιμολόγιο Προκαταβολής Λ/Ε");
                    FormTypes.Add("65308", "Αίτηση Προκαταβολής Λ/Ε");
                    FormTypes.Add("133", "Τιμολόγιο Λ/Ε");
                    FormTypes.Add("60090", "Τιμολόγιο Λ/Ε");
                    FormTypes.Add("60091", "Τιμολόγιο Λ/Ε Δέσμευσης");
                    FormTypes.Add("179", "Πιστωτικό Σημείωμα Λ/Ε");
                    FormTypes.Add("540000988", "Προσφορά Αγοράς");
                    FormTypes.Add("142", "Εντολή Αγοράς");
                    FormTypes.Add("143", "ΡΟ Παραλαβής Αγαθών");
                    FormTypes.Add("182", "Επιστροφές");
                    FormTypes.Add("65301", "Τιμολόγιο Προκαταβολής Λ/Π");
                    FormTypes.Add("65309", "Αίτηση Προκαταβολής Λ/Π");
                    FormTypes.Add("141", "Τιμολόγιο Λ/Π");
                    FormTypes.Add("60092", "Τιμολόγιο Δέσμευσης Λ/Π");
                    FormTypes.Add("181", "Πιστωτικό Σημείωμα Λ/Π");
                    FormTypes.Add("60110", "Υπηρεσιακή Κλήση");
                    FormTypes.Add("60150", "Στοιχεία Εξοπλισμού Πελάτη");
                    FormTypes.Add("60126", "Σύμβαση Υπηρεσιών");
                    FormTypes.Add("60120", "Γνωστική Βάση Λύσεων");
                    FormTypes.Add("651", "Δραστηριότητα");
                    FormTypes.Add("170", "Εισπράξεις");
                    FormTypes.Add("426", "Πληρωμές");
                    FormTypes.Add("320", "Ευκαιρίες Πωλήσεων");
                    FormTypes.Add("60014", "Wizard Ενημέρωσης");
                    FormTypes.Add("85", "Λίστα Συλλογής");
                    FormTypes.Add("672", "Πίνακας Υλικών");
                    FormTypes.Add("940", "Διακίνηση Αποθέματος");
                    FormTypes.Add("720", "Χορήγηση Αγαθών");
                    FormTypes.Add("721", "Παραλαβή Αγαθών");
                    FormTypes.Add("65213", "Χορήγηση για Παραγωγή");
                    FormTypes.Add("65214", "Παραλαβή από Παραγωγή");
                    FormTypes.Add("392", "Καταχώριση Ημερολογίου");
                    FormTypes.Add("60100", "Βασικό Αρχείο Δεδομένων Εργαζομένου");

                    break;
                // Keys "133" and "60090" share "Factura de cliente", while the return keys differ:
                // "180" is "Devoluções" and "182" is "Devolução de mercadoria". Keys "143" and
                // "721" also keep separate texts.
                case 19: //Portuguese
                    FormTypes.Add("149", "Cotação de vendas");
                    FormTypes.Add("139", "Ordem de venda");
                    FormTypes.Add("140", "Entrega");
                    FormTypes.Add("180", "Devoluções");
                    FormTypes.Add("65300", "Factura de adiantamento de cliente");
                    FormTypes.Add("65308", "Solicitação de adiantamento de cliente");
                    FormTypes.Add("133", "Factura de cliente");
                    FormTypes.Add("60090", "Factura de cliente");
                    FormTypes.Add("60091", "Factura de reserva de cliente");
                    FormTypes.Add("179", "Nota de crédito de cliente");
                    FormTypes.Add("540000988", "Cotação de compra");
                    FormTypes.Add("142", "Ordem de compra");
                    FormTypes.Add("143", "Recepção de mercadorias");
                    FormTypes.Add("182", "Devolução de mercadoria");
                    FormTypes.Add("65301", "Factura de adiantamento de fornecedor");
                    FormTypes.Add("65309", "Pedido de adiantamento de fornecedor");
                    FormTypes.Add("141", "Factura de fornecedor");
                    FormTypes.Add("60092", "Factura de reserva de fornecedor");
                    FormTypes.Add("181", "Nota de crédito de fornecedor");
                    FormTypes.Add("60110", "Chamada de serviço");
                    FormTypes.Add("60150", "Cartão de equipamento de cliente");
                    FormTypes.Add("60126", "Contrato de serviço");
                    FormTypes.Add("60120", "Base de conhecimentos de soluções");
                    FormTypes.Add("651", "Actividade");
                    FormTypes.Add("170", "Recebimentos");
                    FormTypes.Add("426", "Pagamentos efectuados");
                    FormTypes.Add("320", "Oportunidade de negócio");
                    FormTypes.Add("60014", "Assistente de aviso de pagamento");
                    FormTypes.Add("85", "Lista de picking");
                    FormTypes.Add("672", "Lista de materiais");
                    FormTypes.Add("940", "Transferências de stock");
                    FormTypes.Add("720", "Saída de mercadoria");
                    FormTypes.Add("721", "Entrada de mercadoria");
                    FormTypes.Add("65213", "Saída para produção");
                    FormTypes.Add("65214", "Entrada da produção em stock");
                    FormTypes.Add("392", "Lançamento no diário");
                    FormTypes.Add("60100", "Dados mestre do empregado");

                    break;
                // Texts match the table under label 3 except for the abbreviations and wording
                // noted there. For example, key "65300" reads "AR Down Payment Invoice" here and
                // "A/R Down Payment Invoice" there. Keys "133" and "60090" share "AR Invoice".
                case 8: //English
                    FormTypes.Add("149", "Sales Quotation");
                    FormTypes.Add("139", "Sales Order");
                    FormTypes.Add("140", "Delivery");
                    FormTypes.Add("180", "Return");
                    FormTypes.Add("65300", "AR Down Payment Invoice");
                    FormTypes.Add("65308", "AR Down Payment Request");
                    FormTypes.Add("133", "AR Invoice");
                    FormTypes.Add("60090", "AR Invoice");
                    FormTypes.Add("60091", "AR Reserve Invoice");
                    FormTypes.Add("179", "AR Credit Note");
                    FormTypes.Add("540000988", "Purchase Quotation");
                    FormTypes.Add("142", "Purchase Order");
                    FormTypes.Add("143", "Goods Receipt PO");
                    FormTypes.Add("182", "Goods Return");
                    FormTypes.Add("65301", "AP Down Payment Invoice");
                    FormTypes.Add("65309", "AP Down Payment Request");
                    FormTypes.Add("141", "AP Invoice");
                    FormTypes.Add("60092", "AP Reserve Invoice");
                    FormTypes.Add("181", "AP Credit Note");
                    FormTypes.Add("60110", "Service Call");
                    FormTypes.Add("60150", "Customer Equipment Card");
                    FormTypes.Add("60126", "Service Contract");
                    FormTypes.Add("60120", "Solutions Knowledge Base");
                    FormTypes.Add("651", "Activity");
                    FormTypes.Add("170", "Incoming Payments");
                    FormTypes.Add("426", "Outgoing Payments");
                    FormTypes.Add("320", "Sales Opportunity");
                    FormTypes.Add("60014", "Dunning Wizard");
                    FormTypes.Add("85", "Pick List");
                    FormTypes.Add("672", "Bill of Materials");
                    FormTypes.Add("940", "Stock Transfer");
                    FormTypes.Add("720", "Goods Issue");
                    FormTypes.Add("721", "Goods Receipt");
                    FormTypes.Add("65213", "Issue for Production");
                    FormTypes.Add("65214", "Receipt from Production");
                    FormTypes.Add("392", "Journal Entry");
                    FormTypes.Add("60100", "Employee Master Data");

                    break;
                // Three pairs share a text: "133" with "60090", "180" with "182" ("Retoure"), and
                // "143" with "721" ("Wareneingang"). Key "320" has the same text, "Opportunity",
                // as under label 16.
                case 9: //German
                    FormTypes.Add("149", "Angebot");
                    FormTypes.Add("139", "Kundenauftrag");
                    FormTypes.Add("140", "Lieferung");
                    FormTypes.Add("180", "Retoure");
                    FormTypes.Add("65300", "Verkaufsanzahlungsrechnung");
                    FormTypes.Add("65308", "Verkaufsanzahlungsanforderung");
                    FormTypes.Add("133", "Ausgangsrechnung");
                    FormTypes.Add("60090", "Ausgangsrechnung");
                    FormTypes.Add("60091", "Ausgangsvorausrechnung");
                    FormTypes.Add("179", "Ausgangsgutschrift");
                    FormTypes.Add("540000988", "Lieferantenanfrage");
                    FormTypes.Add("142", "Bestellung");
                    FormTypes.Add("143", "Wareneingang");
                    FormTypes.Add("182", "Retoure");
                    FormTypes.Add("65301", "Einkaufsanzahlungsrechnung");
                    FormTypes.Add("65309", "Einkaufsanzahlungsanforderung");
                    FormTypes.Add("141", "Eingangsrechnung");
                    FormTypes.Add("60092", "Eingangsvorausrechnung");
                    FormTypes.Add("181", "Eingangsgutschrift");
                    FormTypes.Add("60110", "Serviceabruf");
                    FormTypes.Add("60150", "Stammdaten Kundenequipment");
                    FormTypes.Add("60126", "Servicevertrag");
                    FormTypes.Add("60120", "Lösungsdatenbank");
                    FormTypes.Add("651", "Aktivität");
                    FormTypes.Add("170", "Eingangszahlungen");
                    FormTypes.Add("426", "Ausgangszahlungen");
                    FormTypes.Add("320", "Opportunity");
                    FormTypes.Add("60014", "Mahnassistent");
                    FormTypes.Add("85", "Kommissionierliste");
                    FormTypes.Add("672", "Stückliste");
                    FormTypes.Add("940", "Bestandsumlagerung");
                    FormTypes.Add("720", "Warenausgang");
                    FormTypes.Add("721", "Wareneingang");
                    FormTypes.Add("65213", "Ausgabe für Produktion");
                    FormTypes.Add("65214", "Eingang aus Produktion");
                    FormTypes.Add("392", "Journalbuchung");
                    FormTypes.Add("60100", "Mitarbeiterstammdaten");
                    break;
                // Keys "180" and "182" share "Retouren", and "133" and "60090" share "Uitgaande
                // factuur". Keys "143" and "721" stay distinct because the text for "143" adds
                // "bestelling".
                case 16: //Dutch
                    FormTypes.Add("149", "Klantofferte");
                    FormTypes.Add("139", "Klantorder");
                    FormTypes.Add("140", "Levering");
                    FormTypes.Add("180", "Retouren");
                    FormTypes.Add("65300", "Vooruitbetalingsfactuur verkoop");
                    FormTypes.Add("65308", "Vooruitbetalingsverzoek verkoop");
                    FormTypes.Add("133", "Uitgaande factuur");
                    FormTypes.Add("60090", "Uitgaande factuur");
                    FormTypes.Add("60091", "Uitgaande reservefactuur");
                    FormTypes.Add("179", "Uitgaande creditnota");
                    FormTypes.Add("540000988", "Leveranciersofferte");
                    FormTypes.Add("142", "Bestelling");
                    FormTypes.Add("143", "Goederenontvangst bestelling");
                    FormTypes.Add("182", "Retouren");
                    FormTypes.Add("65301", "Vooruitbetalingsfactuur inkoop");
                    FormTypes.Add("65309", "Vooruitbetalingsverzoek inkoop");
                    FormTypes.Add("141", "Ontvangen factuur");
                    FormTypes.Add("60092", "Ontvangen reservefactuur");
                    FormTypes.Add("181", "Ontvangen creditnota");
                    FormTypes.Add("60110", "Serviceaanvraag");
                    FormTypes.Add("60150", "Stamgegevens klantequipment");
                    FormTypes.Add("60126", "Servicecontract");
                    FormTypes.Add("60120", "Oplossingendatabase");
                    FormTypes.Add("651", "Activiteit");
                    FormTypes.Add("170", "Inkomende betalingen");
                    FormTypes.Add("426", "Uitgaande betalingen");
                    FormTypes.Add("320", "Opportunity");
                    FormTypes.Add("60014", "Aanmaanwizard");
                    FormTypes.Add("85", "Picklijst");
                    FormTypes.Add("672", "Stuklijstgegevens");
                    FormTypes.Add("940", "Voorraadtransport");
                    FormTypes.Add("720", "Goederenafgifte");
                    FormTypes.Add("721", "Goederenontvangst");
                    FormTypes.Add("65213", "Afgifte voor productie");
                    FormTypes.Add("65214", "Ontvangst uit productie");
                    FormTypes.Add("392", "Journaalboeking");
                    FormTypes.Add("60100", "Stamgegevens werknemer");
                    break;
                // Only keys "133" and "60090" share a text here. The return pair "180"/"182" and
                // the receipt pair "143"/"721" each have separate values.
                case 14: //Hungarian
                    FormTypes.Add("149", "Vevői ajánlat");
                    FormTypes.Add("139", "Vevői rendelés");
                    FormTypes.Add("140", "Szállítás");
                    FormTypes.Add("180", "Vevői visszáru");
                    FormTypes.Add("65300", "Kimenő előlegszámla");
                    FormTypes.Add("65308", "Kimenő előlegigénylés");
                    FormTypes.Add("133", "Kimenő számla");
                    FormTypes.Add("60090", "Kimenő számla");
                    FormTypes.Add("60091", "Kimenő előszámla");
                    FormTypes.Add("179", "Kimenő jóváírás");
                    FormTypes.Add("540000988", "Szállítói ajánlat");
                    FormTypes.Add("142", "Megrendelés");
                    FormTypes.Add("143", "Árubeérkezés");
                    FormTypes.Add("182", "Szállítói visszáru");
                    FormTypes.Add("65301", "Bejövő előlegszámla");
                    FormTypes.Add("65309", "Bejövő előlegigénylés");
                    FormTypes.Add("141", "Bejövő számla");
                    FormTypes.Add("60092", "Bejövő előszámla");
                    FormTypes.Add("181", "Bejövő jóváírás");
                    FormTypes.Add("60110", "Szervizhívás");
                    FormTypes.Add("60150", "Vevői berendezés törzsadatai");
                    FormTypes.Add("60126", "Szervizszerződés");
                    FormTypes.Add("60120", "Megoldás-adatbázis");
                    FormTypes.Add("651", "Tevékenység");
                    FormTypes.Add("170", "Bejövő fizetések");
                    FormTypes.Add("426", "Kimenő fizetések");
                    FormTypes.Add("320", "Üzleti lehetőség");
                    FormTypes.Add("60014", "Felszólítás-varázsló");
                    FormTypes.Add("85", "Komissiózási lista");
                    FormTypes.Add("672", "Darabjegyzék");
                    FormTypes.Add("940", "Készletáttárolás");
                    FormTypes.Add("720", "Anyagkiadás");
                    FormTypes.Add("721", "Anyagbevételezés");
                    FormTypes.Add("65213", "Gyártásba adás");
                    FormTypes.Add("65214", "Beérkezés gyártásból");
                    FormTypes.Add("392", "Naplókönyvelés");
                    FormTypes.Add("60100", "Dolgozói törzsadatok");

                    break;
                // Keys "180" and "182" share "退货", and "133" and "60090" share "应收发票". The text of
                // "721" ("收货") is also contained in the values of "143" and "65214", so a
                // substring search for it matches three keys, not one.
                case 15: //Simplified Chinese
                    FormTypes.Add("149", "销售报价单");
                    FormTypes.Add("139", "销售订单");
                    FormTypes.Add("140", "交货");
                    FormTypes.Add("180", "退货");
                    FormTypes.Add("65300", "预收款发票");
                    FormTypes.Add("65308", "预收款申请");
                    FormTypes.Add("133", "应收发票");
                    FormTypes.Add("60090", "应收发票");
                    FormTypes.Add("60091", "应收预留发票");
                    FormTypes.Add("179", "应收贷项凭证");
                    FormTypes.Add("540000988", "采购报价单");
                    FormTypes.Add("142", "采购订单");
                    FormTypes.Add("143", "收货采购订单");
                    FormTypes.Add("182", "退货");
                    FormTypes.Add("65301", "预付款发票");
                    FormTypes.Add("65309", "预付款申请");
                    FormTypes.Add("141", "应付发票");
                    FormTypes.Add("60092", "应付预留发票");
                    FormTypes.Add("181", "应付贷项凭证");
                    FormTypes.Add("60110", "服务呼叫");
                    FormTypes.Add("60150", "用户服务跟踪卡");
                    FormTypes.Add("60126", "服务合同");
                    FormTypes.Add("60120", "知识库解决方案");
                    FormTypes.Add("651", "活动");
                    FormTypes.Add("170", "收款");
                    FormTypes.Add("426", "付款");
                    FormTypes.Add("320", "销售机会");
                    FormTypes.Add("60014", "催款向导");
                    FormTypes.Add("85", "拣配清单");
                    FormTypes.Add("672", "物料清单");
                    FormTypes.Add("940", "库存转储");
                    FormTypes.Add("720", "发货");
                    FormTypes.Add("721", "收货");
                    FormTypes.Add("65213", "生产发料");
                    FormTypes.Add("65214", "生产收货");
                    FormTypes.Add("392", "日记账分录");
                    FormTypes.Add("60100", "员工主数据");

                    break;
                // Keys "133" and "60090" share "Müşteri faturası", while the return and receipt
                // pairs stay distinct. The texts contain both dotted and dotless i ("İ", "ı"), so
                // culture-sensitive upper- or lower-casing, such as under a Turkish culture,
                // changes them differently from invariant casing.
                case 31: //Turkish
                    FormTypes.Add("149", "Satış teklifi");
                    FormTypes.Add("139", "Satış siparişi");
                    FormTypes.Add("140", "Teslimat");
                    FormTypes.Add("180", "İade");
                    FormTypes.Add("65300", "Müşteri peşinat faturası");
                    FormTypes.Add("65308", "Müşteri peşinat talebi");
                    FormTypes.Add("133", "Müşteri faturası");
                    FormTypes.Add("60090", "Müşteri faturası");
                    FormTypes.Add("60091", "Proforma müşteri faturası");
                    FormTypes.Add("179", "Müşteri alacak dekontu");
                    FormTypes.Add("540000988", "Satınalma teklifi");
                    FormTypes.Add("142", "Satınalma siparişi");
                    FormTypes.Add("143", "Mal girişi satınalma siparişi");
                    FormTypes.Add("182", "Mal iadesi");
                    FormTypes.Add("65301", "Satıcı peşinat faturası");
                    FormTypes.Add("65309", "Satıcı peşinat talebi");
                    FormTypes.Add("141", "Satıcı faturası");
                    FormTypes.Add("60092", "Proforma satıcı faturası");
                    FormTypes.Add("181", "Satıcı alacak dekontu");
                    FormTypes.Add("60110", "Hizmet çağrısı");
                    FormTypes.Add("60150", "Müşteri ekipman kartı");
                    FormTypes.Add("60126", "Hizmet sözleşmesi");
                    FormTypes.Add("60120", "Çözüm bilgi tabanı");
                    FormTypes.Add("651", "Aktivite");
                    FormTypes.Add("170", "Tahsilatlar");
                    FormTypes.Add("426", "Yapılan ödemeler");
                    FormTypes.Add("320", "Satış fırsatı");
                    FormTypes.Add("60014", "İhtar sihirbazı");
                    FormTypes.Add("85", "Çekme listesi");
                    FormTypes.Add("672", "Ürün ağaçları");
                    FormTypes.Add("940", "Stok nakli");
                    FormTypes.Add("720", "Mal çıkışı");
                    FormTypes.Add("721", "Mal girişi");
                    FormTypes.Add("65213", "Üretim için çıkış");
                    FormTypes.Add("65214", "Üretimden giriş");
                    FormTypes.Add("392", "Yevmiye kaydı");
                    FormTypes.Add("60100", "Çalışan ana verileri");

                    // Last section of the switch. After this break control reaches the end of the
                    // constructor, and FormTypes keeps whatever this block added.
                    break;
            }
        }
    }
}
