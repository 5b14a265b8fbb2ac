CREATE PROCEDURE LanroVoCreateSoDem
    @LastCode nvarchar(8),
    @DemPri int,
    @WhsList nvarchar(4000),
    @SalesOrder nvarchar(1)
AS
-- Demand from the open lines of sales orders, @SalesOrder Y, or of open quotations, N, in the
-- listed warehouses such as 01|02, numbered on from @LastCode.
INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemObjId, U_DemPri,
    U_DemQtyReq, U_DemQtyPeg, U_DemActQty, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemDate,
    U_DemOrdDate, U_DemLvl, U_FCQ, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY L.ShipDate, L.DocNum, L.LineNum)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY L.ShipDate, L.DocNum, L.LineNum)),
    L.ItemCode, L.DemType, L.WhsCode, L.ObjId, @DemPri,
    L.OpenQty, 0, L.Quantity, L.DocNum, L.LineNum, L.DocEntry, date(L.ShipDate),
    date(L.DocDate), 1, 0, GETDATE()
FROM (SELECT 'SO' AS DemType, 17 AS ObjId, H.DocNum, H.DocDate, D.DocEntry, D.LineNum, D.ItemCode,
             D.WhsCode, D.OpenQty, D.Quantity, D.ShipDate
      FROM ORDR H INNER JOIN RDR1 D ON D.DocEntry = H.DocEntry
      WHERE @SalesOrder = 'Y' AND H.DocStatus = 'O' AND D.LineStatus = 'O' AND D.OpenQty > 0
      UNION ALL
      SELECT 'QU', 23, H.DocNum, H.DocDate, D.DocEntry, D.LineNum, D.ItemCode,
             D.WhsCode, D.OpenQty, D.Quantity, D.ShipDate
      FROM OQUT H INNER JOIN QUT1 D ON D.DocEntry = H.DocEntry
      WHERE @SalesOrder = 'N' AND H.DocStatus = 'O' AND D.LineStatus = 'O' AND D.OpenQty > 0) L
INNER JOIN OITM ON OITM.ItemCode = L.ItemCode AND OITM.InvntItem = 'Y'
WHERE instr('|' || @WhsList || '|', '|' || L.WhsCode || '|') > 0;
