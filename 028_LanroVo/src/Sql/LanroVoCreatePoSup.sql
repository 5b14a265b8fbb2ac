CREATE PROCEDURE LanroVoCreatePoSup
    @LastCode nvarchar(8),
    @SupPri int,
    @WhsList nvarchar(4000)
AS
-- The open quantity of open purchase order lines is supply on the line delivery date.
INSERT INTO [@LBSIPEGS] (Code, Name, U_ItemCode, U_SupType, U_SupWhsCode, U_SupDue, U_SupObjId,
    U_SupPri, U_SupQtyDue, U_SupQtyPeg, U_SupDocNum, U_SupLineNum, U_SupDocEntry, U_SupLvl, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY D.ShipDate, H.DocNum, D.LineNum)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY D.ShipDate, H.DocNum, D.LineNum)),
    D.ItemCode, 'PO', D.WhsCode, date(D.ShipDate), 22,
    @SupPri, D.OpenQty, 0, H.DocNum, D.LineNum, H.DocEntry, 1, GETDATE()
FROM OPOR H
INNER JOIN POR1 D ON D.DocEntry = H.DocEntry
INNER JOIN OITM ON OITM.ItemCode = D.ItemCode AND OITM.InvntItem = 'Y'
WHERE H.DocStatus = 'O' AND D.LineStatus = 'O' AND D.OpenQty > 0
  AND instr('|' || @WhsList || '|', '|' || D.WhsCode || '|') > 0;
