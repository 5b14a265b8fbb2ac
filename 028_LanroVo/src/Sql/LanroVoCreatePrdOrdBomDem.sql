CREATE PROCEDURE LanroVoCreatePrdOrdBomDem
    @LastCode nvarchar(8),
    @DemPri int,
    @WhsList nvarchar(4000),
    @UseCalendar nvarchar(1),
    @CompParDue nvarchar(1),
    @SupType nvarchar(1),
    @DockToStockDays int
AS
-- Demand from the components still to be issued to open production orders, planned P, released
-- R or both A as @SupType says. A component is due at the order start date, or with @CompParDue
-- Y at the order due date less the item lead time and the dock-to-stock days, and with
-- @UseCalendar Y the company holidays in between move it back further.
INSERT INTO [@LBSIPEGD] (Code, Name, U_ItemCode, U_DemType, U_DemWhsCode, U_DemObjId, U_DemPri,
    U_DemQtyReq, U_DemQtyPeg, U_DemActQty, U_DemDocNum, U_DemLineNum, U_DemDocEntry, U_DemDate,
    U_DemOrdDate, U_DemLvl, U_FCQ, U_DemParItem, U_DemParType, U_DemParDocNum, U_DemParDocEntry, U_PegDate)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY C.DueDate, C.DocNum, C.LineNum)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY C.DueDate, C.DocNum, C.LineNum)),
    C.ItemCode, 'PRDBOM', C.WhsCode, 202, @DemPri,
    C.OpenQty, 0, C.PlannedQty, C.DocNum, C.LineNum, C.DocEntry,
    date(julianday(C.DueDate) - (CASE WHEN @UseCalendar = 'Y' THEN
        (SELECT IFNULL(SUM(max(0, min(julianday(HLD1.EndDate), julianday(C.ParentDue)) - max(julianday(HLD1.StrDate), julianday(C.DueDate)) + 1)), 0)
         FROM HLD1 INNER JOIN OADM ON OADM.HldCode = HLD1.HldCode) ELSE 0 END)),
    date(C.PostDate), 2, 0, C.ParentItem, 'PRDORD', C.DocNum, C.DocEntry, GETDATE()
FROM (SELECT W.DocEntry, W.DocNum, W.PostDate, W.ItemCode AS ParentItem, date(W.DueDate) AS ParentDue,
             L.LineNum, L.ItemCode, L.wareHouse AS WhsCode, L.PlannedQty, L.PlannedQty - L.IssuedQty AS OpenQty,
             (CASE WHEN @CompParDue = 'Y'
                   THEN date(julianday(W.DueDate) - IFNULL(P.LeadTime, 0) - @DockToStockDays)
                   ELSE date(W.StartDate) END) AS DueDate
      FROM OWOR W
      INNER JOIN WOR1 L ON L.DocEntry = W.DocEntry
      LEFT JOIN OITM P ON P.ItemCode = W.ItemCode
      WHERE (W.Status = @SupType OR (@SupType = 'A' AND W.Status IN ('P','R')))
        AND L.PlannedQty > L.IssuedQty) C
INNER JOIN OITM ON OITM.ItemCode = C.ItemCode AND OITM.InvntItem = 'Y'
WHERE instr('|' || @WhsList || '|', '|' || C.WhsCode || '|') > 0;
